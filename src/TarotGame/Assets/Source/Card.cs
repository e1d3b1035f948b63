/*
 * Wraps a card object's name label, sorting group and owner, and forwards flips to its Interact
 * component. A card marked startCard flips itself during Start. ModifySortingIndex switches
 * between a fixed raised order and a fresh order from CardManager. In reading mode owner changes
 * are ignored.
 */
using UnityEngine;
using UnityEngine.Rendering;
using TMPro;

public class Card : MonoBehaviour
{
    [SerializeField] private TextMeshPro cardNameText;
    
    public SpriteRenderer[] renderers;
    private Player owner;
    public bool startCard;
    public bool isOnTurn;
    private int previousSortingOrder;

    private Interact interact;
    void Start()
    {
        // Interact is cached here, so Flip must not be called before Start has run.
        interact = GetComponent<Interact>();
        if (startCard)
        {
            Flip(true);
        }
        SortingGroup sorting = GetComponent<SortingGroup>();
        previousSortingOrder = sorting.sortingOrder;
    }
    public void SetName(string cardName)
    {
        cardNameText.text = cardName;
    }

    public SortingGroup GetSortingGroup()
    {
        return GetComponent<SortingGroup>();
    }

    public void Flip(bool flip)
    {
        if(flip)
        {
            interact.JustFlip();
            return;
        }

        interact.JustFlipBack();
    }

    public void ModifySortingIndex(bool lower)
    {
        SortingGroup sorting = GetComponent<SortingGroup>();
        if (lower)
        {
            sorting.sortingOrder = CardManager.Instance.GetCurrentCardSortingIndex();
            return;
        }
        // Passing false gives every raised card the same order, 16000; passing true gives a new,
        // higher counter value on each call.
        sorting.sortingOrder = 16000;
    }

    public void SetCardOwner(Player owner)
    {
        if(LobbyManager.Instance.isReading)
        {
            return;
        }
        this.owner = owner;
    }

    public Player GetCardOwner()
    {
        return owner;
    }
}
