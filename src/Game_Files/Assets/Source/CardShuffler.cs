/*
 * Shuffles cards by swapping each card's sorting order and x/y position with those of a card
 * picked by TarotCards.GetRandomCard.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardShuffler : MonoBehaviour
{    
    public static CardShuffler Instance { get; private set; }
    void Awake()
    {
        Instance = this;
    }
    public void Shuffle(List<Transform> cards)
    {
            foreach (Transform card in cards)
        {
            Card cardComponent = card.GetComponent<Card>();
            int previousSortingIndex = cardComponent.GetSortingGroup().sortingOrder;
            Vector3 originalPos = card.position;
            Card randomCard = TarotCards.Instance.GetRandomCard();
            cardComponent.GetSortingGroup().sortingOrder = randomCard.GetSortingGroup().sortingOrder;
            // The z coordinate is rewritten to equal the sorting order, so after a swap depth and
            // draw order agree for both cards. If the random card is the same card, only its z
            // changes.
            cardComponent.transform.position = new Vector3(randomCard.transform.position.x, randomCard.transform.position.y, randomCard.GetSortingGroup().sortingOrder);
            randomCard.GetSortingGroup().sortingOrder = previousSortingIndex;
            randomCard.transform.position = new Vector3(originalPos.x, originalPos.y, previousSortingIndex);
        }
    }
}
