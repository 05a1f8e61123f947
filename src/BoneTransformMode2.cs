/// <summary>
/// Flags enum; OnlyTranslation (7) combines bits 1, 2 and 4, and NoScaleOrReflection (6) combines
/// bits 2 and 4.
/// </summary>
[System.FlagsAttribute]
public enum BoneTransformMode2 : int {
    Normal = 0,
    OnlyTranslation = 7,
    NoRotationOrReflection = 1,
    NoScale = 2,
    NoScaleOrReflection = 6,
}
