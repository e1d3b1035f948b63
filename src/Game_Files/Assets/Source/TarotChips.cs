/*
 * Keeps the chips as a stack whose top is the list's last entry, and has AIDealer deal a chip each
 * time ChipsSpawner raises OnListFinish.
 */
using System.Collections.Generic;
using UnityEngine;

public class TarotChips : MonoBehaviour
{
    public static TarotChips Instance { get; private set; }
    public List<Chip> chips = new List<Chip>();

    void Awake()
    {
        Instance = this;
        GameObject.FindObjectOfType<ChipsSpawner>().OnListFinish += ChipsSpawner_OnListFinish;
    }

    private void ChipsSpawner_OnListFinish(object sender, System.EventArgs e)
    {
        AIDealer.Instance.DealChip();
    }

    public Chip GetUpperChip()
    {
        return chips[chips.Count - 1];
    }

    public Chip UpdateUpperChip()
    {
        // Needs two or more chips, since the new top is read after the removal.
        chips.RemoveAt(chips.Count - 1);
        return GetUpperChip();
    }
}
