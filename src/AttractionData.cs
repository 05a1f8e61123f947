public class AttractionData
{
    public int companionGroupIndex;
    public int level;
    public int exp;
    public bool IsUnlocked;
    public bool operateSkill { get => IsUnlocked; set => IsUnlocked = value; }
    public int point { get => exp; set => exp = value; }
}
