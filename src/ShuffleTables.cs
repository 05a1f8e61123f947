/// <summary>
/// The battle's random rolls: percent chances, a 0..100 spread ratio and the 1..10000 judge roll.
/// </summary>
public static class ShuffleTables
{
	public static bool IsSuccess(int pPercent) => UnityEngine.Random.Range(0, 100) < pPercent;
	public static bool IsActiveRandom(int pPercent) => IsSuccess(pPercent);
	public static bool IsHit(int pPercent) => IsSuccess(pPercent);
	public static bool CheckProb(int pPercent) => IsSuccess(pPercent);

	public static int GetRandomRatio() => UnityEngine.Random.Range(0, 101);

	public static int Range() => UnityEngine.Random.Range(1, 10001);
	public static int GetJudgeResult() => Range();
}
