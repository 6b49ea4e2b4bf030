namespace ComApi.ClassProject.Classes
{
    /// <summary>
    /// SMSInsert isteğine gelen cevapları içerir.
    /// </summary>
    public class MessageInsertResponses
    {
        /// <summary>
        /// Filled from the id and res attributes of an INSERT reply element.
        /// </summary>
        public string MessageGuid { get; set; }
        public string ResString { get; set; }
    }
}
