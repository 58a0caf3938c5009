using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// PC mode's state across scenes. Reset (GameUIManager.QuitGame: the quit panel, or a cast feed
/// silent for too long) leaves the cast: the sockets reset (the game server gets the leave), and
/// the password panel and PC mode's empty scene "PC_Void" wait for the next code.
/// </summary>
public class PCModeManager : MonoBehaviour
{
    public static PCModeManager instance;
    /// <summary>This PC's id at the login server; drawn anew after the sockets reset.</summary>
    public int uid;
    public string password;
    public volatile GameServerSocketStatus _GameServerSocketStatus;
    public volatile LoadSceneAsyncStatus loadSceneAsyncStatus;

    void Awake()
    {
        instance = this;
        Global.isPCMode = true;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>Verifies the code the casting device shows, through the login server and the game server it assigns.</summary>
    public void StartVerify(string code)
    {
        password = code;
        PlayerPrefs.SetString("password", code);
        if (uid == 0)
            uid = Random.Range(1, int.MaxValue);
        SocketManager.instance.StartLoginServerSocket();
    }

    public void Reset()
    {
        SocketManager.instance.ResetSockets();
        _GameServerSocketStatus = GameServerSocketStatus.Unconnet;
        loadSceneAsyncStatus = LoadSceneAsyncStatus.Noload;
        PCUIManager.instance.SetPanelName(PanelName.PasswordPanel);
        SceneManager.LoadScene("PC_Void");
    }
}
