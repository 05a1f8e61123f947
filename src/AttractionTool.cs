/*
 * Wraps an AttractionToolData2 record holding index and count, built by copying another tool or by
 * reading a JSON node.
 */
using UnityEngine;
using PELRINEX.Libs;

public class AttractionTool
{
    #region Variables
    public AttractionToolData2 Data;
    #endregion Variables

    #region BuiltIn Callbacks
    public AttractionTool(AttractionTool pAttractionTool)
    {
        CreateData();

        Data.index = pAttractionTool.Data.index;
        Data.count = pAttractionTool.Data.count;
    }

    public AttractionTool(Json.JSONNode pJsonNode)
    {
        CreateData();

        // The JSON keys differ from the field names: "idx" fills index and "value" fills count.
        Data.index = pJsonNode["idx"].AsInt;
        Data.count = pJsonNode["value"].AsInt;
    }

    private void CreateData()
    {
        Data = new AttractionToolData2();
    }
    #endregion BuiltIn Callbacks
}
