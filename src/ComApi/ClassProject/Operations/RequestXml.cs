using ComApi.ClassProject.Classes;
using System.Globalization;
using System.Xml.Linq;

namespace ComApi.ClassProject.Operations
{
    /// <summary>
    /// Her isteğin başındaki REQUEST ve USER elemanlarını kurar.
    /// </summary>
    internal static class RequestXml
    {
        /// <summary>
        /// What a builder returns instead of XML for a request that must not be sent.
        /// </summary>
        internal const string Rejected = "100";

        /// <summary>
        /// Returns REQUEST holding USER and then the content, or Rejected where the user name or
        /// password is null or empty.
        /// </summary>
        internal static string Create(UserInfo userInfo, params object[] content)
        {
            if (string.IsNullOrEmpty(userInfo.Username) || string.IsNullOrEmpty(userInfo.Password))
            {
                return Rejected;
            }
            return new XElement("REQUEST", new XElement("USER",
                new XAttribute("name", userInfo.Username),
                new XAttribute("password", userInfo.Password)), content).ToString(SaveOptions.DisableFormatting);
        }

        internal static XElement To(MessageContent message)
        {
            return new XElement("TO", new XAttribute("number", message.Number),
                new XAttribute("date", message.Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
        }
    }
}
