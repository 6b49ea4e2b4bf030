using GATETOSERVERLib.Classes;
using System;
using System.IO;
using System.Net.Http;
using System.Security;
using System.Text;

namespace ComApi.ClassProject.Helpers
{
    /// <summary>
    /// İstek XML'ini sms servisine gönderir ve cevabı döner.
    /// </summary>
    public static class SendXML
    {
        /// <summary>
        /// Posts the XML to the link with its scheme and host swapped for Server, then for Server2
        /// where Server fails; where both fail, returns an ERROR element holding the reason.
        /// </summary>
        public static string SendXml(string xml, string link, ProgramParameters programParameters)
        {
            var reason = "";
            foreach (var server in new[] { programParameters.Server, programParameters.Server2 })
            {
                try
                {
                    return Post(xml, ServerLink(link, server), programParameters);
                }
                catch (Exception ex)
                {
                    reason = ex.Message;
                }
            }
            return "<ERROR>" + SecurityElement.Escape(reason) + "</ERROR>";
        }

        /// <summary>
        /// A host name keeps the link's scheme; a whole base address gives its scheme, host and
        /// port. The path stays.
        /// </summary>
        private static Uri ServerLink(string link, string server)
        {
            var uriBuilder = new UriBuilder(link);
            if (server.Contains("://"))
            {
                var baseUri = new Uri(server);
                uriBuilder.Scheme = baseUri.Scheme;
                uriBuilder.Host = baseUri.Host;
                uriBuilder.Port = baseUri.Port;
            }
            else
            {
                uriBuilder.Host = server;
            }
            return uriBuilder.Uri;
        }

        private static string Post(string xml, Uri uri, ProgramParameters programParameters)
        {
            var handler = new SocketsHttpHandler
            {
                ConnectTimeout = TimeSpan.FromMilliseconds(Convert.ToInt32(programParameters.ConnectTimeout))
            };
            using (var client = new HttpClient(handler))
            {
                client.Timeout = TimeSpan.FromMilliseconds(Convert.ToInt32(programParameters.SendTimeout)
                    + Convert.ToInt32(programParameters.ReceiveTimeout));
                var request = new HttpRequestMessage(HttpMethod.Post, uri)
                {
                    Content = new StringContent(xml, Encoding.UTF8, "text/xml")
                };
                using (var response = client.Send(request))
                {
                    response.EnsureSuccessStatusCode();
                    using (var reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }
    }
}
