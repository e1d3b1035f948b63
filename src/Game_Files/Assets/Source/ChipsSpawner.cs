/*
 * Builds the chip pool at startup: chipsType groups of chipsPerColor chips, each group tinted,
 * given a point value and laid out in a row, all added to TarotChips. OnListFinish is raised once
 * the pool is complete. In reading mode nothing is spawned and the event is not raised.
 */
using UnityEngine;

public class ChipsSpawner : MonoBehaviour
{
    public static ChipsSpawner Instance { get; private set; }
    public event System.EventHandler OnListFinish;

    [SerializeField] private GameObject chipsPrefab;
    /// <summary>
    /// chipsPos, chipsColor and chipsPoint each need at least chipsType entries.
    /// </summary>
    [SerializeField] private Vector2[] chipsPos;
    [SerializeField] private Vector3[] chipsColor;
    [SerializeField] private int[] chipsPoint;
    public int chipsType = 2;
    public int chipsPerColor = 20;

    private Vector2 offset = new Vector2(0.2f, 0f);
    private Vector2 originalOffset = new Vector2(0.2f, 0f);

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if(LobbyManager.Instance.isReading)
        {
            return;
        }

        for (int i = 0; i < chipsType; i++)
        {
            
            for(int j = 0; j < chipsPerColor; j++)
            {
                Chip chip = Instantiate(chipsPrefab, chipsPos[i] + offset, Quaternion.identity).GetComponent<Chip>();
                TarotChips.Instance.chips.Add(chip);
                foreach(SpriteRenderer sprite in chip.chipColor)
                {
                    // Each Vector3 supplies red, green and blue; alpha stays 1.
                    sprite.color = new Color(chipsColor[i].x, chipsColor[i].y, chipsColor[i].z);
                }
                chip.point = chipsPoint[i];
                // Chips step 0.2 units right, so with 20 per color they run from 0.2 to 4.0 past
                // the group's position.
                offset += originalOffset;
            }
            
            offset = originalOffset;
        }
        
        OnListFinish?.Invoke(this, System.EventArgs.Empty);
    }

}
