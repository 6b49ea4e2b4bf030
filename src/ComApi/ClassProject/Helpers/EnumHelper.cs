namespace ComApi.ClassProject.Helpers
{
    /// <summary>
    /// _GateToDoveServer'ın End ile yapacağı işlemi belirtir; değerler RequestErrors.ErrorNumber
    /// işlem kodlarıdır.
    /// </summary>
    public enum EnumHelper
    {
        SMSInsert = 1,
        SMSStatus = 4,
        CreditBalance = 8,
        IdentityCheck = 32,
        NoteCheck = 16
    }
}
