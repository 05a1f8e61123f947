public class MissingKeyException : System.Exception
{
    private string message = string.Empty;
    /// <summary>
    /// An empty FileName is reported as [DownloadString].
    /// </summary>
    public MissingKeyException(TableReader owner, TableSection section, string keyName)
        : base(string.Format("NoKeyDataException: FileName : {0}, SectionName : {1}, KeyName : {2}", owner.FileName != string.Empty ? owner.FileName : "[DownloadString]", section._sectionName, keyName))
    {
        message = Message;
    }
}
