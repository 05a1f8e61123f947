/*
 * Fills one error entry from a row of seven columns in fixed order: id, a level text parsed into
 * TutorialCondition, title, message, hint, source and table index.
 */
using System;
using PELRINEX.Libs;
using UnityEngine;

public class ErrorRecord : IBattleEventListener
{
    public Int32        Id;           
    public TutorialCondition    Level;           
    public String      Title;
    public String      Message;
    public String      Hint;
    public String    Source;
    public Int32 TableIndex;

    public void OnEvent(TableReader.IRecordReader row)
    {
        String tmpString = String.Empty;
        
        Int32 FieldIndex = 0;
        row.GetField(FieldIndex++, out Id);
        // The level column arrives as text and is converted through ParseEnumOrDefault rather than
        // being read directly as a value.
        row.GetField(FieldIndex++, out tmpString);
        Level = UiHelper.ParseEnumOrDefault<TutorialCondition>(tmpString);
        row.GetField(FieldIndex++, out Title);
        row.GetField(FieldIndex++, out Message);
        row.GetField(FieldIndex++, out Hint);
        row.GetField(FieldIndex++, out Source);
        row.GetField(FieldIndex++, out TableIndex);
    }
}
