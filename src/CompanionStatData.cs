/// <summary>
/// Serializable container for a companion's combat stats; curHP is marked NonSerialized and so is
/// left out of serialization.
/// </summary>
[System.Serializable]
public class CompanionStatData
{
    public int maxHP;
    [System.NonSerialized]
    public int curHP;
    public int atk;
    public int critical;
    public int criticalDamage;
    public int defence;
    public int damageReduce;
    public int infect;
    public int resist;
}
