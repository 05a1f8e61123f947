using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game scene's start: StartScene sets Initialize once every permission is granted. The managers
/// that the scene holds are awake by then; the system language is loaded and the title opens.
/// </summary>
public class GameScene : MonoBehaviour
{
	public static bool Initialize = false;

	private void Start()
	{
		if (Initialize == false)
		{
			SceneManager.LoadScene("StartScene");
			return;
		}

		DataTableLoader.LoadSystemLanguage();
		GameStateManager.Instance.Change(GameStateManager.GameType.Title, false);
	}
}
