/*
 * Hands out strictly increasing card sorting orders starting at 1, so each newly requested card
 * draws above earlier ones.
 */
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public static CardManager Instance { get; private set; }
    private int currentCardSortingIndex;
    private Card activeCard;

    void Awake()
    {
        Instance = this;
    }

    public int GetCurrentCardSortingIndex()
    {
        currentCardSortingIndex += 1;
        return currentCardSortingIndex;
    }
}
