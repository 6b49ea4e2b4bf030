/*
 * Builds the status request XML: one STATUS per entry, its id taken from MessageGuid, inside the
 * REQUEST and USER that RequestXml.Create adds.
 */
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
            // An empty list is rejected before the credentials are looked at.
            if (statuses.Count == 0)
            {
                return RequestXml.Rejected;
            }
            return RequestXml.Create(userInfo,
                statuses.Select(status => new XElement("STATUS", new XAttribute("id", status.MessageGuid))));
        }
    }
}
