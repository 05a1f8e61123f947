/// <summary>
/// Companion stats are numbered from 1, so the default value 0 names no stat.
/// </summary>
public enum ECompanionStat
{
	MaxHP = 1,
	AttackPower = 2,
	Criticalatk = 3,
	CriticalDamage = 4,
	DefendPower = 5,
	DodgeRate = 6,
	MultAttack = 7,
	Triple = 8
}
