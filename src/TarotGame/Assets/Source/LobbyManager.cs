/*
 * Singleton that survives scene loads and holds the lobby settings: player count, reading mode and
 * single-player mode. CreateLobby loads scene 1. A one-shot sceneLoaded handler then spawns one
 * player per index from PlayerCreation's names and icons. Update plays the loading-screen
 * animation about 1.5 seconds after loading starts.
 */
using UnityEngine;

public class LobbyManager : MonoBehaviour
{
    public static LobbyManager Instance { get; private set; }

    public int playerCount { get; private set; }

    public bool isReading;

    public SpawnPlayer spawnPlayer;

    public bool singlePlayer;

    private bool loading;

    private float loadingTime = -1.5f;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    public void SetPlayerCount(int playerCount)
    {
        this.playerCount = playerCount;
    }

    public void CreateLobby(int playerCount)
    {
        this.playerCount = playerCount;
        loading = true;
        // The handler is subscribed before loading so it sees the new scene, and it removes itself
        // once scene 1 arrives.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        singlePlayer = false;
        if(playerCount == 1)
        {
            singlePlayer = true;
        }
    }

    void SceneManager_sceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        Debug.Log("shees");
        if (scene == UnityEngine.SceneManagement.SceneManager.GetSceneByBuildIndex(1))
        {
            spawnPlayer = GameObject.FindObjectOfType<SpawnPlayer>();
            for (int i = 0; i < playerCount; i++)
            {
                // PlayerCreation must hold at least playerCount names and icons.
                spawnPlayer.SpawnPlayerFunction(PlayerCreation.Instance.playerNames[i], PlayerCreation.Instance.playerIcons[i],i);
            }
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        }
    }

    void Update()
    {
        if (loading)
            loadingTime += Time.deltaTime;
        // loadingTime starts at -1.5, so it crosses 0 about 1.5 seconds after CreateLobby;
        // spawnPlayer must be set by then.
        if (loading && loadingTime > 0f)
        {
            spawnPlayer.loadingScreen.Play("LoadingScreen");
            loading = false;
            loadingTime = 0f;
        }
    }
}
