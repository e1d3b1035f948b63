/*
 * Hands out increasing chip sorting orders; the first call returns 16002, above the 16000 that
 * Card uses for raised hands.
 */
using UnityEngine;

public class ChipManager : MonoBehaviour
{
    public static ChipManager Instance { get; private set; }
    private int currentChipSortingIndex = 16001;

    void Awake()
    {
        Instance = this;
    }

    public int GetCurrentChipSortingIndex()
    {
        currentChipSortingIndex += 1;
        return currentChipSortingIndex;
    }
}
