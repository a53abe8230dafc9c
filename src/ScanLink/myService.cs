/*
 * Extends the tsl client so requests can carry a hand-built Basic Authorization header and so
 * callers can turn on the phone radio first. GetWebRequest runs for every Invoke of the base
 * class.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using OpenNETCF.Net;
using System.Net.Sockets;
using System.Text;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace ScanLink
{
    class myService: ScanLink.WebReference.tslService
    {
        private DestinationInfo MyWorkNetwork;

        private ConnectionManager connMgr;

		protected override WebRequest GetWebRequest(Uri uri)
        {
            System.Net.HttpWebRequest req;
            req = (HttpWebRequest)base.GetWebRequest(uri);

            // With PreAuthenticate on, the header goes on the first request instead of waiting for
            // a challenge; with no Basic credential for the URI it throws.
            if (PreAuthenticate) 
            {
                NetworkCredential nc;
                nc = Credentials.GetCredential(uri, "Basic");
                if (nc != null) 
                {
                    // Get encoded user name/password
                    string credentials = nc.UserName + ":" + nc.Password;
                    byte[] bCredentials = (new UTF8Encoding()).GetBytes(credentials);
                    // Example: user a and password b give a:b, which Base64 encodes to YTpi.
                    string auth = "Basic " + Convert.ToBase64String(bCredentials);
                    req.Headers["Authorization"] = auth;
                }
                else
                    throw new ApplicationException("No network credentials");
            }
            return req;
        }
        public void SetupConnectionManager()
        {
        }
        public void RaiseGPRSConnection()
        {
            if (MyAppSettings.Default.GPRSEnabled)
                Global.phoneRadio.SwitchOn();
        }
    }
    
}
