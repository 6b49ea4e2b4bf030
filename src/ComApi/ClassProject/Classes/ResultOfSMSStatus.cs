using System;

namespace ComApi.ClassProject.Classes
{
    /// <summary>
    /// SmsStatus isteğine gelen cevabı içerir.
    /// </summary>
    public class ResultOfSMSStatus
    {
        /// <summary>
        /// Holds the queued GUID before a status send and the returned id after it.
        /// </summary>
        public String MessageGuid { get; set; }
        public string ResString { get; set; }
    }
}
