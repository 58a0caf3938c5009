using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// PC mode's state across scenes. Reset (GameUIManager.QuitGame: the quit panel, or a cast feed
/// silent for too long) leaves the race for PC mode's empty scene "PC_Void", as the game server's
/// end of a cast does.
/// </summary>
public class PCModeManager : MonoBehaviour
{
	public static PCModeManager instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Reset()
	{
		SceneManager.LoadScene("PC_Void");
	}
}
