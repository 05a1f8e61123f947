/*
 * Reloads the active scene, replacing all loaded scenes, whenever the configured key is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadSceneOnKeyDown : MonoBehaviour
{
    public KeyCode ReloadKey = KeyCode.R;

    private void Update()
    {
        // True only on the frame of the press, so holding the key reloads once.
        if (Input.GetKeyDown(ReloadKey))
        {
            // Reloads the currently active scene
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
        }
    }
}
