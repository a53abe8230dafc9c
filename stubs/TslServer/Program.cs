// Stand-in for the scanning web services the handheld calls: the tsl service and the
// international scanning service. A small SOAP 1.1 server (Bare, Literal) on 127.0.0.1 that keeps
// its state in memory; Service.cs holds the calls and the state, this file the HTTP and SOAP side.
//
//   mono TslServer.exe [port]        (default port 8080)
//
//   http://127.0.0.1:<port>/tsl/               the 13 tsl calls (the URL to enter in the settings)
//   http://127.0.0.1:<port>/ws/intlScanning/   GetOpenLoads, CloseMovement, GetScannerUpdate
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace TslServer
{
    static class Program
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        static int Main(string[] args)
        {
            int port = 8080;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port <= 0 || port > 65535))
            {
                Console.Error.WriteLine("usage: TslServer.exe [port]");
                return 2;
            }

            Service service = new Service(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/"); // same socket, for a URL typed with the name
            listener.Start();
            Console.WriteLine("TslServer listening on http://127.0.0.1:{0}{1} and http://127.0.0.1:{0}{2}", port, Service.TslPath, Service.IntlPath);
            Console.WriteLine("locations: {0}", string.Join(", ", service.Locations));

            // One request at a time: the state needs no locking and calls are answered in order.
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    Handle(ctx, service);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    try
                    {
                        ctx.Response.Abort();
                    }
                    catch
                    {
                    }
                }
            }
        }

        static void Handle(HttpListenerContext ctx, Service service)
        {
            string path = ctx.Request.Url.AbsolutePath.TrimEnd('/') + "/";
            XNamespace ns;
            if (string.Equals(path, Service.TslPath, StringComparison.OrdinalIgnoreCase))
                ns = Service.Tsl;
            else if (string.Equals(path, Service.IntlPath, StringComparison.OrdinalIgnoreCase))
                ns = Service.Intl;
            else
            {
                Send(ctx, 404, "text/plain; charset=utf-8", "No service at " + path);
                return;
            }

            if (ctx.Request.HttpMethod != "POST")
            {
                Send(ctx, 405, "text/plain; charset=utf-8", "SOAP 1.1 service: POST a SOAP envelope to " + path);
                return;
            }

            XElement request;
            try
            {
                XDocument doc = XDocument.Load(ctx.Request.InputStream);
                request = doc.Root.Element(Soap + "Body").Elements().First();
            }
            catch (Exception ex)
            {
                Fault(ctx, "soap:Client", "Malformed SOAP request: " + ex.Message);
                return;
            }

            if (request.Name.Namespace != ns)
            {
                Fault(ctx, "soap:Client", "Element " + request.Name + " is not served at " + path);
                return;
            }

            XElement response = (ns == Service.Tsl) ? service.CallTsl(request) : service.CallIntl(request);
            if (response == null)
            {
                Fault(ctx, "soap:Client", "Unknown operation " + request.Name.LocalName + " at " + path);
                return;
            }

            XDocument reply = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", response)));
            Send(ctx, 200, "text/xml; charset=utf-8", reply.ToString(SaveOptions.DisableFormatting));
        }

        static void Fault(HttpListenerContext ctx, string code, string text)
        {
            Console.WriteLine("{0:HH:mm:ss} fault: {1}", DateTime.Now, text);
            XDocument fault = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body",
                    new XElement(Soap + "Fault",
                        new XElement("faultcode", code),
                        new XElement("faultstring", text)))));
            Send(ctx, 500, "text/xml; charset=utf-8", fault.ToString(SaveOptions.DisableFormatting));
        }

        static void Send(HttpListenerContext ctx, int status, string contentType, string text)
        {
            byte[] body = new UTF8Encoding(false).GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
