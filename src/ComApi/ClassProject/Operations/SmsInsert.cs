using ComApi.ClassProject.Classes;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ComApi.ClassProject.Operations
{
    /// <summary>
    /// Sms_insreq.asp isteğinin XML'ini kurar.
    /// </summary>
    public class SmsInsert
    {
        /// <summary>
        /// One SMS with the shared text of the first message, holding a TO for each message.
        /// </summary>
        public string CreateXmlForManyNumber(UserInfo userInfo, List<MessageContent> messages)
        {
            if (messages.Count == 0)
            {
                return RequestXml.Rejected;
            }
            return RequestXml.Create(userInfo, new XElement("SMS", new XAttribute("text", messages[0].Message),
                messages.Select(RequestXml.To)));
        }

        /// <summary>
        /// One SMS with its own text and a single TO for each message.
        /// </summary>
        public string CreateXmlForMultiMessage(UserInfo userInfo, List<MessageContent> messages)
        {
            if (messages.Count == 0)
            {
                return RequestXml.Rejected;
            }
            return RequestXml.Create(userInfo, messages.Select(message => new XElement("SMS",
                new XAttribute("text", message.Message), RequestXml.To(message))));
        }
    }
}
