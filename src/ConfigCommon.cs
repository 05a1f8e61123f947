/*
 * Declares two marker attributes and a talk record that fills its five fields from one table row,
 * read column by column.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PELRINEX.Libs;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
[Marker]
public class UsageMarkerAttribute : Attribute { }

[Marker]
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
public class OptionAttribute : Attribute
{
    public string Option { get; set; }
}

public class TalkRecord : IBattleEventListener
{
    public int      Id;
    public string   Name;
    public string   Text;
    public int      Amount;
    public string   Note;

    public void OnEvent(TableReader.IRecordReader reader)
    {
        // The post-increment reads columns 0 through 4 in field order. Reordering these lines
        // shifts every value into the wrong field.
        int st = 0;
        reader.Read(st++, out Id);
        reader.Read(st++, out Name);
        reader.Read(st++, out Text);
        reader.Read(st++, out Amount);
        reader.Read(st++, out Note);
    }
}
