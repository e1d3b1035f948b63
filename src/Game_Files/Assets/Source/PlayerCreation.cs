/*
 * Collects a name and an optional icon for each player in turn, then raises OnPlayersDone. Names
 * arrive through GetInput. The icon button opens a file dialog, and the chosen image is stored for
 * the player currently being entered. playerNames and playerIcons are kept index-aligned by
 * padding with defaultIcon, so index i describes player i when LobbyManager spawns players.
 * ClearPlayerInfo restarts entry from player 1.
 */
using SimpleFileBrowser;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCreation : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI playerNumberText;
    [SerializeField] TMP_InputField inputField;
    [SerializeField] Button iconButton;
    [SerializeField] RawImage image;
    [SerializeField] Texture defaultIcon;
    public List<string> playerNames = new List<string>();
    public List<Texture> playerIcons = new List<Texture>();
    public static PlayerCreation Instance { get; private set; }
    public event System.EventHandler OnPlayersDone;
    private int playerNumber = 1;

    [System.Obsolete]
    void Awake()
    {
        Instance = this;
        iconButton.onClick.AddListener(() =>
        {
            StartCoroutine(ShowLoadDialogCoroutine());
        });
    }

    void Start()
    {
        playerNumberText.text = string.Format("Name of Player number {0}", playerNumber);
        FileBrowser.SetDefaultFilter(".png");

        // The panel starts hidden; PlayerCountSelector calls Show after a count is picked.
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive (true);
    }

    public void GetInput(string input)
    {
        // Only null is rejected; an empty string is still added as a name.
        if(input != null)
        {
            playerNames.Add(input);
            // Pads the icon list so a player who never chose an icon gets defaultIcon at the same
            // index as their name.
            while (playerIcons.Count < playerNames.Count)
                playerIcons.Add(defaultIcon);
            NextPlayer();
            inputField.text = null;
        }
    }

    private void NextPlayer()
    {
        playerNumber++;
        // A count of zero means LobbyManager has not been given a count yet, so the selector's
        // value is used instead.
        if(LobbyManager.Instance.playerCount == 0)
        {
            LobbyManager.Instance.SetPlayerCount(PlayerCountSelector.Instance.playerCount);
        }
        // With two players, the second name moves playerNumber to 3, which ends entry and raises
        // the event.
        if(playerNumber > LobbyManager.Instance.playerCount)
        {
            inputField.gameObject.SetActive(false);
            playerNumberText.text = "Loading...";
            image.texture = defaultIcon;
            OnPlayersDone?.Invoke(this, System.EventArgs.Empty);
        }
        else
        {
            playerNumberText.text = string.Format("Name of Player number {0}", playerNumber);
        }
    }

    [System.Obsolete]
    IEnumerator ShowLoadDialogCoroutine()
    {
        // Multi-select is allowed, but only the first selected path is used.
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.Files, true, null, null, "Select Files", "Load");

        if (FileBrowser.Success)
            OnFilesSelected(FileBrowser.Result);
    }

    [System.Obsolete]
    void OnFilesSelected(string[] filePaths)
    {
        for (int i = 0; i < filePaths.Length; ++i)
            Debug.Log(filePaths[i]);

        var www = new WWW(filePaths[0]);
        image.texture = www.texture;
        // An icon can be picked before the name is entered. The list is grown up to the current
        // player's slot, and slot playerNumber - 1 is overwritten, so GetInput later finds it
        // already filled.
        while (playerIcons.Count < playerNumber)
            playerIcons.Add(defaultIcon);
        playerIcons[playerNumber - 1] =image.texture;
    }

    public void ClearPlayerInfo()
    {
        playerNames.Clear();
        playerIcons.Clear();
        playerNumber = 1;
    }
}
