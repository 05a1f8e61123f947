/// <summary>
/// Positions 0 to 4 are allies and 5 to 9 are enemies, with None at -1, so default(ActorSlot) is
/// Ally1 and not None.
/// </summary>
public enum ActorSlot
{
    None = -1,
    Ally1,
    Ally2,
    Ally3,
    Ally4,
    Ally5,
    Enemy1,
    Enemy2,
    Enemy3,
    Enemy4,
    Enemy5,
}
