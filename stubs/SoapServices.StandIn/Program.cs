/*
 * Stand-in for the maker's web services that 001's SOAP clients call, which can't be had here:
 * the staff sign-in and console service (calrelio's Service), the internal style service
 * (whinternal's and brirofen's Service) and the partner sign-in service (PCR_Service_Crap.Parties).
 * A small HTTP listener on this machine: each SOAP request gets an empty response of the method it
 * names (<Method>Response in the request's namespace, nothing inside), so nothing is on record and
 * every sign-in is refused.
 * Start: mono SoapServices.StandIn.exe [port]   (default 8790; the services are
 * http://localhost:<port>/<any path>)
 */
using System;
using System.Net;
using System.Text;
using System.Xml;

namespace SoapServices.StandIn
{
    public static class Program
    {
        private const int DefaultPort = 8790;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("SOAP services stand-in listening on http://localhost:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (XmlException e)
                {
                    context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                    Console.WriteLine(e.Message);
                }
                context.Response.Close();
            }
        }

        // The method is the first element in the request's SOAP body; the answer repeats its
        // envelope and namespace with an empty <Method>Response.
        private static void Answer(HttpListenerContext context)
        {
            var request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlElement envelope = request.DocumentElement;
            var method = envelope.SelectSingleNode("*[local-name()='Body']/*") as XmlElement;
            if (method == null)
            {
                throw new XmlException("no SOAP body element in the request");
            }

            var response = new XmlDocument();
            XmlElement answerEnvelope = response.CreateElement("soap", "Envelope", envelope.NamespaceURI);
            XmlElement body = response.CreateElement("soap", "Body", envelope.NamespaceURI);
            body.AppendChild(response.CreateElement(method.LocalName + "Response", method.NamespaceURI));
            answerEnvelope.AppendChild(body);
            response.AppendChild(answerEnvelope);

            byte[] bytes = new UTF8Encoding(false).GetBytes(response.OuterXml);
            context.Response.ContentType = (context.Request.ContentType ?? "text/xml").Split(';')[0] + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
