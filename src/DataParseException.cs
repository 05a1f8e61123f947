public class DataParseException : System.Exception
{
    /// <summary>
    /// The message never includes the value; it only names its type, which is always System.UInt32
    /// because the parameter is a uint. A raw string "abc" gives "ParseFailedException:
    /// PELRINEXDataStr(abc) to System.UInt32."
    /// </summary>
    public DataParseException(PelrinexDataString dstr, uint value) : base(string.Format("ParseFailedException: PELRINEXDataStr({0}) to {1}.", dstr.RawString, value.GetType().ToString()))
    {
        // The field initializer runs before the base constructor; this line then replaces that
        // empty value with the finished message.
        this.parseMessage = Message;
    }

    private string parseMessage = string.Empty;
}
