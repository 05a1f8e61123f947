/// <summary>
/// The table facts of one battle actor; the callers name some fields in several ways.
/// </summary>
public class ActorBaseData
{
	public int index;
	public int level;
	public int speed;
	public ItemRarity grade;
	public NoticeCategory type;
	public ElementType element;
	public SkillCategory role;
	public CompanionClass classType;

	public NoticeCategory group { get => type; set => type = value; }
	public NoticeCategory companionTeamType => type;
	public NoticeCategory commonType => type;
	public ItemRarity target { get => grade; set => grade = value; }
	public SkillCategory rarity { get => role; set => role = value; }
	public CompanionClass cost { get => classType; set => classType = value; }
	public CompanionClass ai => classType;
	public ElementType Unit_AttributeType => element;
	public ElementType unitType => element;
	public ElementType elementType => element;

	public ActorBaseData Copy() => (ActorBaseData)MemberwiseClone();
}
