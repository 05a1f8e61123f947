/// <summary>
/// Content categories numbered 1 to 7, with None as the zero default.
/// </summary>
public enum ContentCategory : int {
    None = 0,
    Story = 1,
    Element = 2,
    AncientGod = 3,
    Challenge = 4,
    Arena = 5,
    Event = 6,
    SubStory = 7,
}
