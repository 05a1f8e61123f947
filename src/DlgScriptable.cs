/*
 * Holds per-dialog settings in one ScriptableObject asset: resource path strings, timing and speed
 * values, scales and tint colors, grouped under Inspector headers by dialog. Related sets of
 * strings are gathered into small serializable nested classes, which Unity stores inside the same
 * asset. Several numbers are limited to slider ranges in the Inspector.
 */
using UnityEngine;

/// <summary>
/// Dlg별 독자기능 수행을 위해 단순 ScriptableObject 에 프로퍼티를 주입할때 사용하는 용도입니다.
/// </summary>
public class DlgScriptable : ScriptableObject {

    [Header("[TitleDlg]")]
    public string TitleDlgPath;
    public string TitleDlgBackgroundPath;
    public string TitleDlgLogoPath;

    [Header("[TownDlg]")]
    public string TownDlgPath;
    public string TownDlgBackgroundPath;

    [Header("[DeckDlg]")]
    public string DeckDlgPath;
    public string DeckDlgBackgroundPath;
    public string DeckDlgCardPath;
    public string DeckDlgSlotPath;
    public string DeckDlgFramePath;
    public string DeckDlgHighlightPath;
    public string DeckDlgEmptyPath;
    public string DeckDlgLabelPath;

    [Header("[ChestDlg]")]
    public string ChestDlgPath;
    public float closeEnableTime = 0.3f;
    
    [Header("[TouchReactionDlg]")]
    public string TouchReactionDlgPath;

    [Header("[ShopDlg]")] 
    public int ShopDlgSlotCount;
    public float ResultDelay = 0.3f;

    [Header("[VideoPlayer]")] 
    public string VideoPlayerPath;
    
    [Header("[ModeDlg]")]
    public ModeMainData ModeMain = new ModeMainData();
    
    public ModeElementSpriteNameData ModeElementSpriteNames = new ModeElementSpriteNameData();
    
    public float ModeAnimationSpeed = 90;
    
    
    [Header("[CompanionDlg]")]
    public CompanionStatIconNameData CompanionStatIconNames = new CompanionStatIconNameData();
    public string elementIconPath;
    public string roleIconPath;
    public string classIconPath;
    public string elementFramePath;
    public string gradeFramePath;
    public string gradeIconPath;
    public string gradeBackgroundPath;
    public string elementBackgroundPath;
    public Color DefaultTint = Color.white;
    /// <summary>
    /// Color32 channels run from 0 to 255, so this is white with alpha 120/255, about 0.47,
    /// converted implicitly to Color.
    /// </summary>
    public Color DisabledTint = new Color32(255, 255, 255, 120);

    [Header("[CompanionResultDlg]")] 
    public CompanionResultSpinePathData CompanionResultSpinePaths = new CompanionResultSpinePathData();
    /// <summary>
    /// Range only limits the Inspector slider to 0.1–10; values assigned from code are not clamped.
    /// </summary>
    [Range(0.1f, 10)] public float CompanionAnimationScale = 1;
    
    [Header("[AttractionDlg]")]
    public float AttractionDlgScale = 1;

    public float AttractionAnimationSpeed = 1;

    public float AttractionFadeDuration = 1;
    
    [Range(0.1f, 10)][Header("[StoryDlg]")] 
    public float StoryDlgScale = 1;
    /// <summary>
    /// FadeDuration has no field of its own, so it always returns StoryDlgScale and is not saved
    /// separately; changing the scale changes the fade duration too.
    /// </summary>
    public float FadeDuration => StoryDlgScale;
    public string IntroSpineDataName;
    
    /// <summary>
    /// Unlike the scale fields, StoryFadeSpeed and StoryTextSpeed can be set to 0 in the Inspector.
    /// </summary>
    [Range(0, 10)] public float StoryFadeSpeed = 1;
    
    [Range(0, 10)] public float StoryTextSpeed = 1;

    [Range(0.1f, 10)] public float StoryPanelScale = 1;

    [Range(0.1f, 10)] public float StoryPortraitScale = 1;

    [Range(0.1f, 1000)] public float StoryAutoAdvanceDelay = 10;
    
    [Range(0.1f, 1000)] public float StoryMaxDelay = 10;

    [Range(0.1f, 5)] public float StoryBlinkInterval = 2;
    
    [Header("[TownResultDlg]")]
    public TownMoneyGainSpinePathData TownResultSpinePaths = new TownMoneyGainSpinePathData();
    
    /// <summary>
    /// On an int field, Range gives a whole-number slider from 1 to 10.
    /// </summary>
    [Range(1, 10)] public int TownResultLevel = 1;

    [Header("[Companion Thumbnail Color]")] 
    public Color CompanionThumbnailColor = Color.white;
    public Color ThumbnailGrayColor = Color.gray;

    [Header("[Ingredient]")] 
    public string IngredientGradePrefix = "IngredientGrade_";

    /// <summary>
    /// Without [System.Serializable], Unity would neither show nor save these nested fields, so
    /// ModeMain and the other groups would not persist in the asset.
    /// </summary>
    [System.Serializable]
    public class ModeMainData {
        public string bgModePath;
        public string arenaPath;
        public string challengePath;
        public string ancientGodPath;
        public string elementPath;
        public string storyPath;
        public string eventPath;
    }

    [System.Serializable]
    public class ModeElementSpriteNameData
    {
        public string fire;
        public string water;
        public string wood;
        public string light;
        public string dark;
        public string all;
    }
    
    [System.Serializable]
    public class TownMoneyGainSpinePathData {
	    public string diamondGainPath;
	    public string diamondGainBonusPath;
	    public string rubyGainPath;
	    public string rubyGainBonusPath;
    }

    [System.Serializable]
    public class CompanionStatIconNameData
    {
        public string maxHP;
        public string atk;
        public string critical;
        public string criticalDamage;
        public string defence;
        public string damageReduce;
        public string resist;
        public string infect;
    }
    
    [System.Serializable]
    public class CompanionResultSpinePathData
    {
        public string lightDownPath;
        public string lightUpPath;
    }
}
