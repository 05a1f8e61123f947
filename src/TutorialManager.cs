using PELRINEX.Libs;

/// <summary>
/// Keeps the guided tutorial's current step, as the player data hands it on.
/// </summary>
public class TutorialManager : PELRINEXMonoSingleton<TutorialManager>
{
	public int currentStep
	{
		get;
		private set;
	}

	public void SetStep(int pStep)
	{
		currentStep = pStep;
	}
}
