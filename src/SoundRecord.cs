/*
 * Holds one sound row: id, path, an enabled flag and a volume scale.
 */
using UnityEngine;

public class SoundRecord : IBattleEventListener
{
    public int Id;
    public string Label;
    public bool IsEnabled;
    public float Scale;
    public SoundRecord() { }
    public string soundPath => Label;
    public float volume => Scale;
    public void OnEvent(TableReader.IRecordReader record)
    {
        string text = string.Empty;
        int column = 0;
        record.Read(column++, out Id);
        record.Read(column++, out Label);
        record.Read(column++, out text);
        // bool.Parse accepts only "true" or "false" in any letter case. It throws on other text,
        // including an empty cell.
        IsEnabled = bool.Parse(text);
        record.Read(column++, out Scale);
    }
}
