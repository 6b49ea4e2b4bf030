// Stand-in for the SMS gateway's XML API (../shared/gateway-protocol.md): one account, messages
// kept in memory. Not the real service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace GatewayStub
{
    public class Gateway
    {
        private class Message
        {
            public string Number;
            public string Text;
            public DateTime Date;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Message> messages = new Dictionary<string, Message>();
        private readonly string user;
        private readonly string password;
        private readonly string originator;
        private readonly string note;

        public int Credits;

        public Gateway(string user, string password, int credits, string originator, string note)
        {
            this.user = user;
            this.password = password;
            Credits = credits;
            this.originator = originator;
            this.note = note;
        }

        /// <summary>
        /// Serves http://127.0.0.1:PORT/api_xml/ on a background thread until Stop.
        /// </summary>
        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/api_xml/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var reply = new XElement("REPLY");
                try
                {
                    reply.Add(Answer(context.Request.Url.Segments.Last(), XElement.Parse(body)));
                }
                catch (Exception ex)
                {
                    reply.Add(new XElement("ERROR", "Bad request: " + ex.Message));
                }
                var bytes = Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private IEnumerable<XElement> Answer(string link, XElement request)
        {
            var userElement = request.Element("USER");
            if (request.Name != "REQUEST")
            {
                return Error("The body is not a REQUEST");
            }
            if (userElement == null || (string)userElement.Attribute("name") != user
                || (string)userElement.Attribute("password") != password)
            {
                return Error("Wrong user name or password");
            }
            switch (link.ToLowerInvariant())
            {
                case "sms_insreq.asp":
                    return Insert(request);
                case "sms_stareq.asp":
                    return request.Elements("STATUS").Select(Status).ToList();
                case "cre_balreq.asp":
                    return new[] { new XElement("BALANCE", new XAttribute("res", Credits)) };
                case "id_chkreq.asp":
                    return new[] { new XElement("ID", new XAttribute("res", originator)) };
                case "note_chkreq.asp":
                    return new[] { new XElement("ID", new XAttribute("res", note)) };
                default:
                    return Error("Unknown link " + link);
            }
        }

        private static IEnumerable<XElement> Error(string text)
        {
            return new[] { new XElement("ERROR", text) };
        }

        /// <summary>
        /// Queues each TO with a valid number for one credit, all or nothing.
        /// </summary>
        private IEnumerable<XElement> Insert(XElement request)
        {
            var tos = request.Elements("SMS").SelectMany(sms => sms.Elements("TO").Select(to => new Message
            {
                Number = (string)to.Attribute("number") ?? "",
                Text = (string)sms.Attribute("text"),
                Date = DateTime.ParseExact((string)to.Attribute("date"), "yyyy-MM-dd HH:mm:ss",
                    CultureInfo.InvariantCulture)
            })).ToList();
            var accepted = tos.Count(IsValid);
            if (accepted > Credits)
            {
                return Error("Not enough credits: " + accepted + " needed, " + Credits + " held");
            }
            Credits -= accepted;
            var reply = new List<XElement>();
            foreach (var to in tos)
            {
                var id = "";
                if (IsValid(to))
                {
                    id = Guid.NewGuid().ToString();
                    messages[id] = to;
                }
                reply.Add(new XElement("INSERT", new XAttribute("id", id),
                    new XAttribute("res", id == "" ? "invalid number" : "queued")));
            }
            return reply;
        }

        private static bool IsValid(Message message)
        {
            return message.Number.Length > 0 && message.Number.All(char.IsAsciiDigit);
        }

        private XElement Status(XElement status)
        {
            var id = (string)status.Attribute("id") ?? "";
            if (!messages.ContainsKey(id))
            {
                return new XElement("STATUS", new XAttribute("id", ""), new XAttribute("res", "unknown"));
            }
            return new XElement("STATUS", new XAttribute("id", id),
                new XAttribute("res", messages[id].Date > DateTime.Now ? "waiting" : "sent"));
        }
    }
}
