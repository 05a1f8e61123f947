/// <summary>
/// Callback that receives a log message string and returns nothing.
/// </summary>
public delegate void LogHandler(string msg);
