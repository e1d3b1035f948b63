/*
 * Builds and holds the draw pile. Start makes 78 cards: the 22 major arcana, then 14 ranks for
 * each of 4 suits. Each card is instantiated at deckPos, with its z and sorting order both taken
 * from CardManager. Start then hands the list to CardShuffler and asks AIDealer to deal. The list
 * holds the cards still in the pile; GetUpperCard finds the top one, UpdateUpperCard drops it from
 * the list, and GetRandomCard picks any card.
 */
using System.Collections.Generic;
using UnityEngine;

public class TarotCards : MonoBehaviour
{
    public static TarotCards Instance { get; private set; }

    [SerializeField] private GameObject cardPrefab;
    public Vector2 deckPos = new Vector2(-2f, 1f);

    private string[] majorArcana = { "The Fool", "The Magician", "The High Priestess", "The Empress", "The Emperor", "The Hierophant", "The Lovers", "The Chariot", "Strength", "The Hermit", "Wheel of Fortune", "Justice", "The Hanged Man", "Death", "Temperance", "The Devil", "The Tower", "The Star", "The Moon", "The Sun", "Judgement", "The World" };
    private string[] suits = { "Wands", "Cups", "Swords", "Pentacles" };
    private string[] ranks = { "Ace", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Page", "Knight", "Queen", "King" };
    private List<Transform> cards = new List<Transform>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        List<string> cardNames = new List<string>(majorArcana);
        foreach (string suit in suits)
        {
            foreach (string rank in ranks)
            {
                cardNames.Add(rank + " of " + suit);
            }
        }

        foreach (string cardName in cardNames)
        {
            int sortingIndex = CardManager.Instance.GetCurrentCardSortingIndex();
            Card card = Instantiate(cardPrefab, new Vector3(deckPos.x, deckPos.y, sortingIndex), Quaternion.identity).GetComponent<Card>();
            card.SetName(cardName);
            card.GetSortingGroup().sortingOrder = sortingIndex;
            cards.Add(card.transform);
        }

        CardShuffler.Instance.Shuffle(cards);
        AIDealer.Instance.DealCards();
    }

    public Card GetUpperCard()
    {
        // The highest sortingOrder wins. On a tie the earlier card in the list stays, and an empty
        // list gives null.
        Card upperCard = null;
        foreach (Transform cardTransform in cards)
        {
            Card card = cardTransform.GetComponent<Card>();
            if (upperCard == null || card.GetSortingGroup().sortingOrder > upperCard.GetSortingGroup().sortingOrder)
            {
                upperCard = card;
            }
        }
        return upperCard;
    }

    public void UpdateUpperCard()
    {
        // Only the list entry goes; the card object stays in the scene. An empty pile throws,
        // because GetUpperCard then returns null.
        cards.Remove(GetUpperCard().transform);
    }

    public Card GetRandomCard()
    {
        return cards[Random.Range(0, cards.Count)].GetComponent<Card>();
    }
}
