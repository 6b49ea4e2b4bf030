using ComApi.ClassProject.Classes;

namespace ComApi.ClassProject.Operations
{
    /// <summary>
    /// note_chkreq.asp isteğinin XML'ini kurar.
    /// </summary>
    public class NoteCheck
    {
        public string CreateXml(UserInfo userInfo)
        {
            return RequestXml.Create(userInfo);
        }
    }
}
