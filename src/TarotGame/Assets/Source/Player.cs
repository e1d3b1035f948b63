/*
 * Per-player seat state: name, icon, owned cards and chips, a points label and a once-per-turn
 * card-removal flag. On each turn change, the player whose turn starts shows the turn marker,
 * flips their cards and raises them to a shared high sorting order. The player whose turn ended
 * hides the marker, flips the cards back, lowers them and clears the removal flag. All other
 * players ignore the change.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public TextMeshPro playerName;
    public RawImage playerIcon;
    public int playerIndex;
    public List<Card> ownedCards = new List<Card>();
    public List<Chip> ownedChips = new List<Chip>();
    private bool removedCardYet;

    [SerializeField] private GameObject turnImage;
    [SerializeField] private Collider2D area;
    [SerializeField] private TextMeshPro playerPointsText;

    void Start()
    {
        TurnScript.Instance.OnChangePlayerTurn += Instance_OnChangePlayerTurn;
    }
    private void Instance_OnChangePlayerTurn(object sender, System.EventArgs e)
    {
        if (TurnScript.Instance.playersTurn == this)
        {
            turnImage.SetActive(true);
            foreach (Card card in ownedCards)
            {
                card.Flip(true);
                card.isOnTurn = true;
            }
            ModifySortingOrders(true);
        }
        else if (TurnScript.Instance.previousPlayersTurn == this)
        {
            turnImage.SetActive(false);
            foreach (Card card in ownedCards)
            {
                card.Flip(false);
                card.isOnTurn = false;
            }
            removedCardYet = false;
            ModifySortingOrders(false);
        }
    }

    public void UpdatePoints()
    {
        int points = 0;
        foreach(Chip chip in ownedChips)
        {
            points += chip.point;
        }
        // For example, chips worth 5, 5 and 10 show "Points: 20".
        playerPointsText.text = $"Points: {points}";
    }

    private void ModifySortingOrders(bool onTurn)
    {
        // On a player's turn all of their cards share order 16000; off turn, each card gets a
        // fresh, increasing order from CardManager.
        foreach (Card card in ownedCards)
        {
            if (onTurn)
            {
                card.ModifySortingIndex(false);
            }
            else
            {
                card.ModifySortingIndex(true);
            }
        }
    }

    public bool CanRemoveCard()
    {
        // In single-player mode the once-per-turn limit does not apply.
        if(LobbyManager.Instance.singlePlayer)
        {
            return true;
        }
        return !removedCardYet;
    }

    public void SetRemovedCardBool(bool removedCard)
    {
        removedCardYet = removedCard;
    }
}
