/*
 * Places a player prefab at seat playerPos[index], fills in its name, icon and index, and keeps
 * the players in the order they were spawned.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnPlayer : MonoBehaviour
{
    [SerializeField] private GameObject playerPrefab;
    public Animator loadingScreen;
    public List<Vector3> playerPos = new List<Vector3> { new Vector3(-7f, -1.5f, 0f), new Vector3(2f, -1.5f, 0f), new Vector3(2f, 3f, 0f), new Vector3(-7f, 3f, 0f) };

    private List<Player> players = new List<Player>();

    public void SpawnPlayerFunction(string playerName, Texture playerIcon, int index)
    {
        Player player = Instantiate(playerPrefab, playerPos[index], Quaternion.identity).GetComponent<Player>();
        player.playerName.text = playerName;
        player.playerIcon.texture = playerIcon;
        player.playerIndex = index;
        players.Add(player);
    }

    public List<Vector3> GetPlayerPosList()
    {
        return playerPos;
    }

    public Player ReturnPlayerByIndex(int index)
    {
        // Looks players up by spawn order, which matches playerIndex only when they were spawned
        // with index 0, 1, 2 in turn.
        return players[index];
    }
}
