/*
 * Certificate policy for System.Net requests that accepts a server certificate only when the
 * problem code is zero and rejects any nonzero code.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace ScanLink
{
    public class TrustAllCertificatePolicy : ICertificatePolicy
    {
        public TrustAllCertificatePolicy()
        { }

        public bool CheckValidationResult(
            ServicePoint sp,
            X509Certificate cert,
            WebRequest req,
            int problem)
        {
            return problem == 0;
        }
    } // class TrustAllCertificatePolicy

} // ScanLink
