/*
 * First step of the lobby flow. One button per count, from one to four, records the count, passes
 * it to LobbyManager and swaps this panel for PlayerCreation. Only the one-player choice turns on
 * reading mode. When PlayerCreation raises OnPlayersDone, the stored count goes to
 * LobbyManager.CreateLobby, which loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerCountSelector : MonoBehaviour
{
    [SerializeField] Button OnePlayerButton;
    [SerializeField] Button TwoPlayerButton;
    [SerializeField] Button ThreePlayerButton;
    [SerializeField] Button FourPlayerButton;
    [SerializeField] GameObject PlayerCountSelectorUI;

    public int playerCount;
    private LobbyManager lobbyManager;

    public static PlayerCountSelector Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        lobbyManager = GameObject.FindObjectOfType<LobbyManager>();

        OnePlayerButton.onClick.AddListener(() =>
        {
            playerCount = 1;
            // Reading mode makes ChipsSpawner create no chips, DealCards skip moving and assigning
            // hands, and SetCardOwner do nothing.
            LobbyManager.Instance.isReading = true;
            lobbyManager.SetPlayerCount(playerCount);
            Hide();
        });
        TwoPlayerButton.onClick.AddListener(() =>
        {
            playerCount = 2;
            LobbyManager.Instance.isReading = false;
            lobbyManager.SetPlayerCount(playerCount);
            Hide();
        });
        ThreePlayerButton.onClick.AddListener(() =>
        {
            playerCount = 3;
            LobbyManager.Instance.isReading = false;
            lobbyManager.SetPlayerCount(playerCount);
            Hide();
        });
        FourPlayerButton.onClick.AddListener(() =>
        {
            playerCount = 4;
            LobbyManager.Instance.isReading = false;
            lobbyManager.SetPlayerCount(playerCount);
            Hide();
        });
    }

    void Start()
    {
        // Subscribing in Start relies on PlayerCreation.Instance having been set in
        // PlayerCreation's Awake.
        PlayerCreation.Instance.OnPlayersDone += Instance_OnPlayersDone;
    }

    private void Instance_OnPlayersDone(object sender, System.EventArgs e)
    {
        MakeLobbyOfPlayers(playerCount);
    }

    private void MakeLobbyOfPlayers(int playerCount)
    {
        lobbyManager = GameObject.FindObjectOfType<LobbyManager>();
        lobbyManager.CreateLobby(playerCount);
    }

    private void Hide()
    {
        // Show reactivates the PlayerCreation panel, which hid itself in its own Start.
        PlayerCreation.Instance.Show();
        PlayerCountSelectorUI.SetActive(false);
    }
}
