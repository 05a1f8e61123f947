/// <summary>
/// Internal enum with fifteen consecutive timeline kinds, running from Rotate (0) to TwoColor (14).
/// </summary>
internal enum TimelineType : int {
    Rotate = 0,
    Translate = 1,
    Scale = 2,
    Shear = 3,
    Attachment = 4,
    Color = 5,
    Deform = 6,
    Event = 7,
    DrawOrder = 8,
    IkConstraint = 9,
    TransformConstraint = 10,
    PathConstraintPosition = 11,
    PathConstraintSpacing = 12,
    PathConstraintMix = 13,
    TwoColor = 14,
}
