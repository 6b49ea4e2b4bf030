using ComApi.ClassProject.Classes;

namespace ComApi.ClassProject.Operations
{
    /// <summary>
    /// Cre_balreq.asp isteğinin XML'ini kurar.
    /// </summary>
    public class CreditBalance
    {
        public string CreateXml(UserInfo userInfo)
        {
            return RequestXml.Create(userInfo);
        }
    }
}
