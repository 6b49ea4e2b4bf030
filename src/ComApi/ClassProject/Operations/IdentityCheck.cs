using ComApi.ClassProject.Classes;

namespace ComApi.ClassProject.Operations
{
    /// <summary>
    /// Id_chkreq.asp isteğinin XML'ini kurar.
    /// </summary>
    public class IdentityCheck
    {
        public string CreateXml(UserInfo userInfo)
        {
            return RequestXml.Create(userInfo);
        }
    }
}
