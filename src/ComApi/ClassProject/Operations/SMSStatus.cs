using ComApi.ClassProject.Classes;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ComApi.ClassProject.Operations
{
    /// <summary>
    /// Sms_stareq.asp isteğinin XML'ini kurar.
    /// </summary>
    public class SMSStatus
    {
        public string CreateXml(UserInfo userInfo, List<ResultOfSMSStatus> statuses)
        {
            var request = statuses.Count > 0 ? RequestXml.Create(userInfo) : null;
            request?.Add(statuses.Select(status => new XElement("STATUS", new XAttribute("id", status.MessageGuid))));
            return RequestXml.ToText(request);
        }
    }
}
