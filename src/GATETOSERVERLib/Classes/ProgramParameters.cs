/*
 * Carries the connection timeouts, kept as strings, and the two server names that End hands to
 * every SendXml call.
 */
namespace GATETOSERVERLib.Classes
{
    public class ProgramParameters
    {
        public string ConnectTimeout { get; set; }
        public string SendTimeout { get; set; }
        public string ReceiveTimeout { get; set; }
        public string Server { get; set; }
        public string Server2 { get; set; }
    }
}
