using UnityEngine;

/// <summary>
/// The loading screen over the level (GameManager.loadingScr).
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    /// <summary>
    /// Shows the screen and leaves the level for the given scene.
    /// </summary>
    public void Close(string sceneName)
    {
        gameObject.SetActive(true);
        Application.LoadLevel(sceneName);
    }
}
