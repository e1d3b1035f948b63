/*
 * Moves cards and chips from the shared decks to each player's seat with timed slide animations,
 * and records who owns them. DealCards and DealChip both walk the players by index and get seat
 * positions from SpawnPlayer. Each keeps a running offset so the items fan out sideways, and
 * resets it between players. Sorting orders come from the CardManager and ChipManager counters, so
 * later items draw above earlier ones. When LobbyManager.isReading is set, DealCards only assigns
 * sorting orders to the hands and moves just the final card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIDealer : MonoBehaviour
{
    public static AIDealer Instance { get; private set; }
    private Card card;
    private Chip chip;
    /// <summary>
    /// This value also caps ownedCards: a player who already holds this many cards gets no new
    /// owner links.
    /// </summary>
    public int cardPerPlayer = 5;
    public int chipPerPlayer = 5;
    public Vector2 cardOffset = new Vector2(0.5f, 0f);
    public Vector2 firstCardOffset = new Vector2(1.3f, 0f);
    public Vector2 currentCardOffset = new Vector2(0.75f, 0f);
    public Vector2 chipPlayerOffset = new Vector2(0.25f, -1f);
    public Vector2 chipOffset = new Vector2(-1f, -2f);
    public Vector2 originalChipOffset = new Vector2(-1f, -2f);
    public Vector2 chipOffsetSide = new Vector2(0.3f, 0f);
    public Vector2 originalCardOffset = new Vector2(0.5f, 0f);
    public Quaternion rotationOffset = new Quaternion(0f, 0f, 0f, 0f);
    public Vector2 dealerLoc = new Vector2(0f, 1f);
    public Vector2 discardPos = new Vector2(2f, 0.5f);

    private Vector2 pos;

    private SpawnPlayer spawnPlayer;

    void Awake()
    {
        Instance = this;
    }

    public void DealCards()
    {
        spawnPlayer = GameObject.FindObjectOfType<SpawnPlayer>();

        // The loops expect SpawnPlayer to hold at least playerCount seat positions and players,
        // indexed from 0.
        for (int i = 0; i < LobbyManager.Instance.playerCount; i++)
        {
            for (int j = 0; j < cardPerPlayer; j++)
            {
                card = TarotCards.Instance.GetUpperCard();
                card.GetSortingGroup().sortingOrder = CardManager.Instance.GetCurrentCardSortingIndex();
                if (!LobbyManager.Instance.isReading)
                {
                    // With the default offsets the first card lands 1.8 units right of the seat
                    // (0.5 + 1.3), and each later card 0.5 further: 1.8, 2.3, 2.8, 3.3, 3.8.
                    StartCoroutine(DealCardCoroutine(card.gameObject, spawnPlayer.GetPlayerPosList()[i] + (Vector3)cardOffset + (Vector3)firstCardOffset));
                    TarotCards.Instance.UpdateUpperCard();
                    if (spawnPlayer.ReturnPlayerByIndex(i).ownedCards.Count < cardPerPlayer)
                    {
                        card.SetCardOwner(spawnPlayer.ReturnPlayerByIndex(i));
                        spawnPlayer.ReturnPlayerByIndex(i).ownedCards.Add(card);
                    }
                }
                cardOffset += originalCardOffset;
            }
            
            // Resetting here makes each player's fan start at the same spot relative to their
            // seat.
            cardOffset = originalCardOffset;
        }

        // After the hands, the card GetUpperCard now returns is marked as the start card, which
        // Card.Start flips, and it slides to dealerLoc with z at 0.
        card = TarotCards.Instance.GetUpperCard();
        card.startCard = true;
        StartCoroutine(DealCardCoroutine(card.gameObject, dealerLoc));
    }

    public void DealChip()
    {
        chip = TarotChips.Instance.GetUpperChip();
        spawnPlayer = GameObject.FindObjectOfType<SpawnPlayer>();


        for (int i = 0; i < LobbyManager.Instance.playerCount; i++)
        {
            for (int j = 0; j < chipPerPlayer; j++)
            {
                // The chip held from the previous step gets the new sorting index; UpdateUpperChip
                // then supplies the chip that is owned, moved and added below.
                chip.GetSortingGroup().sortingOrder = ChipManager.Instance.GetCurrentChipSortingIndex();
                chip = TarotChips.Instance.UpdateUpperChip();
                chip.owner = spawnPlayer.ReturnPlayerByIndex(i);
                StartCoroutine(DealChipCoroutine(chip.gameObject, spawnPlayer.GetPlayerPosList()[i] + (Vector3)chipOffset));
                spawnPlayer.ReturnPlayerByIndex(i).ownedChips.Add(chip);
                // With the defaults, the five chips sit at x offsets -1, -0.7, -0.4, -0.1 and 0.2
                // from the seat, 2 units below it.
                chipOffset += chipOffsetSide;
            }
            // Totals are refreshed once per player, after all of that player's chips have been
            // added.
            spawnPlayer.ReturnPlayerByIndex(i).UpdatePoints();

            chipOffset = originalChipOffset;
        }
    }

    /// <summary>
    /// A linear slide over one second; on the last frame t can pass 1, which Vector3.Lerp clamps,
    /// and the final assignment snaps exactly onto the target.
    /// </summary>
    IEnumerator DealCardCoroutine(GameObject card, Vector3 playerPosition)
    {
        float timeToMove = 1f;
        float elapsed = 0;
        Vector3 startPosition = card.transform.position;
        while (elapsed < timeToMove)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / timeToMove;
            card.transform.position = Vector3.Lerp(startPosition, playerPosition, t);
            yield return null;
        }

        card.transform.position = playerPosition;
    }

    /// <summary>
    /// Same slide as DealCardCoroutine, but over half a second.
    /// </summary>
    IEnumerator DealChipCoroutine(GameObject chip, Vector3 position)
    {
        float timeToMove = .5f;
        float elapsed = 0;
        Vector3 startPosition = chip.transform.position;
        while (elapsed < timeToMove)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / timeToMove;
            chip.transform.position = Vector3.Lerp(startPosition, position, t);
            yield return null;
        }

        chip.transform.position = position;
    }

    /// <summary>
    /// Lets other code reuse the one-second card slide for a single card.
    /// </summary>
    public void DealSingleCard(GameObject card, Vector3 position)
    {
        StartCoroutine(DealCardCoroutine(card,position));
    }

    public void DealSingleChip(GameObject chip, Vector3 position)
    {
        StartCoroutine(DealChipCoroutine(chip, position));
    }
}
