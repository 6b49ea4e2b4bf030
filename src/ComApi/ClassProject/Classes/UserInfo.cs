namespace ComApi.ClassProject.Classes
{
    /// <summary>
    /// Kullanıcı işlem yapmak adına smsServisleri sağlayan firmaya kullanıcı adı ve şifresini sunar.
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Credentials that the operation classes build into every request.
        /// </summary>
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
