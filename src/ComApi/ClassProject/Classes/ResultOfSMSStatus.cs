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
        public string MessageGuid { get; set; }
        public string ResString { get; set; }
    }
}
