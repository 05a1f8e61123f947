/*
 * Wraps an AttractionData record that is built either by copying another Attraction or by reading
 * a JSON node, and reports whether its level has reached the maximum.
 */
using UnityEngine;
using PELRINEX.Libs;

public class Attraction
{
    #region Variables
    public AttractionData Data;
    /// <summary>
    /// Info returns the same object as Data, so changes made through either one are seen by both.
    /// </summary>
    public AttractionData Info => Data;
    #endregion Variables

    #region BuiltIn Callbacks
    /// <summary>
    /// Copies the four fields into a fresh AttractionData, so the copy never shares its Data object
    /// with the source.
    /// </summary>
    public Attraction(Attraction pAttraction)
    {
        CreateData();

        Data.companionGroupIndex = pAttraction.Data.companionGroupIndex;
        Data.level = pAttraction.Data.level;
        Data.exp = pAttraction.Data.exp;
        Data.operateSkill = pAttraction.Data.operateSkill;
    }

    public Attraction(Json.JSONNode pJsonNode)
    {
        CreateData();

        Data.companionGroupIndex = pJsonNode["companionGroupIndex"].AsInt;
        Data.level = pJsonNode["level"].AsInt;
        Data.exp = pJsonNode["exp"].AsInt;
        Data.operateSkill = pJsonNode["operateSkill"].AsBool;
    }

    private void CreateData()
    {
        Data = new AttractionData();
    }
    #endregion BuiltIn Callbacks

    #region Public Methods
    /// <summary>
    /// The maximum level equals the number of entries in the level table; with 30 entries, level 30
    /// is the maximum.
    /// </summary>
    public bool IsMaxLevel()
    {
        // 만랩이다
        return Data.level == Singleton<AttractionLevelTable>.Instance.GetLevelList().Count;
    }
    #endregion Public Methods
}
