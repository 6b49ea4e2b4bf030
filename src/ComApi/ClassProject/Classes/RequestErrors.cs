namespace ComApi.ClassProject.Classes
{
    /// <summary>
    /// Servis isteğine ait hataları içerir
    /// </summary>
    public class RequestErrors
    {
        public string ErrorString { get; set; }
        /// <summary>
        /// The operation code: 1 insert, 4 status, 5 credentials, 8 balance, 16 note, 32 identity.
        /// </summary>
        public int ErrorNumber { get; set; }
    }
}
