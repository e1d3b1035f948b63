/*
 * Chip data: tinted renderers, point value, owning player and the chip's SortingGroup.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Chip : MonoBehaviour
{
    public SpriteRenderer[] chipColor;
    public int point;
    public Player owner;

    public SortingGroup GetSortingGroup()
    {
        return GetComponent<SortingGroup>();
    }
}
