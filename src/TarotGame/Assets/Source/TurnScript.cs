/*
 * Each NextTurnButton click moves the turn to the next of LobbyManager.Instance.playerCount
 * players, keeps the previous player and raises OnChangePlayerTurn.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnScript : MonoBehaviour
{
    public static TurnScript Instance { get; private set; }
    public event System.EventHandler OnChangePlayerTurn;

    [SerializeField] private Button nextTurnButton;
    public Player playersTurn { get; private set; }
    public Player previousPlayersTurn { get; private set; }

    /// <summary>
    /// From -1 the first click gives 0. With 3 players, clicks give 0, 1, 2, 0, and
    /// previousPlayersTurn stays null after the first.
    /// </summary>
    private int playerIndex = -1;

    void Awake()
    {
        Instance = this;
        nextTurnButton.onClick.AddListener(() =>
        {
            playerIndex = (playerIndex + 1) % LobbyManager.Instance.playerCount;
            previousPlayersTurn = playersTurn;
            playersTurn = GameObject.FindObjectOfType<SpawnPlayer>().ReturnPlayerByIndex(playerIndex);
            OnChangePlayerTurn?.Invoke(this, System.EventArgs.Empty);
        });
    }
}
