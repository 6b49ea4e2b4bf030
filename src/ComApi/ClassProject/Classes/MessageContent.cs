using System;

namespace ComApi.ClassProject.Classes
{
    /// <summary>
    /// smsServisine gönderilcek mesajın bilgilerini tutar.
    /// </summary>
    public class MessageContent
    {
        /// <summary>
        /// Holds at most 160 characters when created by SmsInsert, one chunk of a longer text.
        /// </summary>
        public string Message { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// Send time; SmsInsert never sets it earlier than the moment of queuing.
        /// </summary>
        public DateTime Date { get; set; }
        public DateTime Date2 { get; set; }
    }
}
