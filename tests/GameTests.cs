/*
 * Drives the game the way Program does, by feeding typed actions to a Host, then checks the text
 * of Host.Show or the objects and static instances the scenes left behind. Each new Host calls
 * Engine.Start, which reloads scene 0, but GameObject.all, the Instance singletons and
 * Application.hasQuit are static and shared, so tests must run one at a time. Play treats any
 * printed answer as a failure, and Table builds a seated table of one to three named players for
 * the tests that start mid-game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game from its start with typed actions, and reads the screen or the objects on it.
public class GameTests
{
    /// <summary>
    /// Host.Do returns an empty string only when it accepted the action, so an unknown action, a
    /// name no active object has, or a file the browser refuses fails the test at that very action;
    /// the same host is returned for chaining.
    /// </summary>
    private static Host Play(Host host, params string[] actions)
    {
        foreach (string action in actions)
            Assert.Equal("", host.Do(action));
        return host;
    }

    private static Host Table(params string[] names)
    {
        // Only one to three names work: zero or four make the index fall outside the array. With
        // ("Ann", "Bo") the index is 1, so the first action is "click TwoPlayerButton".
        string count = new[] { "One", "Two", "Three" }[names.Length - 1];
        // The button click is prepended and the wait appended, so the order is click, one "type"
        // per name, then 1.1 seconds, which Wait rounds to 66 frames before any test reads the
        // table.
        return Play(new Host(), names.Select(name => "type " + name).Prepend($"click {count}PlayerButton").Append("wait 1.1").ToArray());
    }

    /// <summary>
    /// Walks GameObject.all in its stored order and includes inactive objects, so an index such as
    /// All&lt;Card&gt;()[0] depends on the order objects were created in.
    /// </summary>
    private static List<T> All<T>() where T : Component => GameObject.all.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

    private static Player Seat(int index) => UnityEngine.Object.FindObjectOfType<SpawnPlayer>().ReturnPlayerByIndex(index);

    private static string Name(Card card) => card.GetComponent<TextMeshPro>().text;

    private static string State(Card card) => card.GetComponent<Animator>().state;

    /// <summary>
    /// Single throws unless the player has exactly one child named TurnMarker; the marker's
    /// activeInHierarchy is the answer.
    /// </summary>
    private static bool Marked(Player player) => GameObject.all.Single(o => o.parent == player.gameObject && o.name == "TurnMarker").activeInHierarchy;

    private static string Icon(string extension)
    {
        string path = Path.Combine(Path.GetTempPath(), "icon" + extension);
        // The same bytes are written for every extension, so only the extension decides whether
        // the file browser's filter takes the file.
        File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAAAAADRSSBWAAAAC0lEQVR4nGNg+A8AAQIBAEK+vGgAAAAASUVORK5CYII="));
        return path;
    }

    // What the screen shows of the positions of a player's five cards or chips, and where they belong: at its seat,
    // the first at (x, y) from it and each next one step to the right.
    private static void Dealt<T>(Player player, List<T> dealt, float x, float y, float step) where T : Component
    {
        // Positions are compared as Vector3 strings, so they match at printed precision rather
        // than as exact floats. With x 1.8 and step 0.5, the card at j = 2 belongs at the seat
        // plus (2.8, 0, 0).
        Assert.Equal(Enumerable.Range(0, 5).Select(j => (player.transform.position + new Vector3(x + step * j, y, 0f)).ToString()), dealt.Select(c => c.transform.position.ToString()));
    }

    // Presses in quick succession, half a second after the last.
    private static Quaternion Press(Host host, Card card, params string[] presses)
    {
        // The half-second wait comes first, so presses from an earlier call are not counted
        // together with these. Each press reads as button, then an optional key, then optional
        // seconds held, and Host finds the card by the name its text shows.
        Play(host, presses.Select(press => $"mouse {Name(card)} {press}").Prepend("wait 0.5").ToArray());
        return card.transform.rotation;
    }

    [Fact]
    public void OnePlayerIsAReadingAndTwoAGame()
    {
        Host host = Play(new Host(), "click OnePlayerButton");
        Assert.True(LobbyManager.Instance.isReading);
        Assert.DoesNotContain("OnePlayerButton", host.Show());
        Assert.Contains("\"Name of Player number 1\"", host.Show());
        Play(host, "type Ann");
        Assert.True(LobbyManager.Instance.singlePlayer);
        // Calling CreateLobby directly with 2 clears singlePlayer on the same instance.
        LobbyManager.Instance.CreateLobby(2);
        Assert.False(LobbyManager.Instance.singlePlayer);
        Play(new Host(), "click TwoPlayerButton");
        Assert.False(LobbyManager.Instance.isReading);
    }

    [Fact]
    public void NamedPlayersLoadTheTable()
    {
        Host host = Play(new Host(), "click TwoPlayerButton", "type Ann");
        Assert.Contains("\"Name of Player number 2\"", host.Show());
        Play(host, "type Bo");
        Assert.Contains("\"Loading...\"", host.Show());
        Assert.DoesNotContain("NameField", host.Show());
        Play(host, "wait 0.1");
        Assert.Equal(new[] { "Ann", "Bo" }, All<Player>().Select(player => player.playerName.text));
    }

    [Fact]
    public void PickedIconIsKeptAndCancelKeepsNothing()
    {
        Host host = Play(new Host(), "click TwoPlayerButton", "click IconButton");
        // A .txt path exists but fails the extension check, and the next path fails File.Exists;
        // both leave the dialog open, so the .png pick that follows is still accepted.
        Assert.NotEqual("", host.Do("pick " + Icon(".txt")));
        Assert.NotEqual("", host.Do("pick /no/such/icon.png"));
        Play(host, "pick " + Icon(".png"), "wait 0.1");
        Assert.Contains("IconPreview texture icon", host.Show());
        // Cancelling the second player's pick leaves that player with the default icon.
        Play(host, "type Ann", "click IconButton", "cancel", "wait 0.1", "type Bo");
        Assert.Equal(new[] { "icon", "DefaultIcon" }, PlayerCreation.Instance.playerIcons.Select(icon => icon.name));
        Assert.Equal(2, PlayerCreation.Instance.playerIcons[0].width);
    }

    [Fact]
    public void PlayersSitAtTheirSeatsAndTheLoadingScreenPlays()
    {
        Host host = Play(new Host(), "click ThreePlayerButton", "click IconButton", "pick " + Icon(".png"), "wait 0.1", "type Ann", "type Bo", "type Cy", "wait 1.4");
        SpawnPlayer spawnPlayer = UnityEngine.Object.FindObjectOfType<SpawnPlayer>();
        // The loading screen's Animator state is still null after 1.4 seconds and is set once 0.2
        // seconds more have passed.
        Assert.Null(spawnPlayer.loadingScreen.state);
        Play(host, "wait 0.2");
        Assert.Equal("LoadingScreen", spawnPlayer.loadingScreen.state);
        Assert.Equal(new[] { "Ann", "Bo", "Cy" }, All<Player>().Select(player => player.playerName.text));
        Assert.Equal(new[] { "icon", "DefaultIcon", "DefaultIcon" }, All<Player>().Select(player => player.playerIcon.texture.name));
        Assert.Equal(spawnPlayer.playerPos.Take(3), All<Player>().Select(player => player.transform.position));
    }

    [Fact]
    public void DeckOf78NamedCardsIsPiledFaceDownAndShuffled()
    {
        Table("Ann", "Bo");
        Assert.Equal(78, All<Card>().Select(Name).Distinct().Count());
        Assert.Equal(new[] { "The Fool", "The World", "Ace of Wands", "King of Pentacles" }, new[] { 0, 21, 22, 77 }.Select(i => Name(All<Card>()[i])));
        List<Card> pile = All<Card>().Where(card => card.transform.position.x == TarotCards.Instance.deckPos.x).ToList();
        List<int> orders = pile.Select(card => card.GetSortingGroup().sortingOrder).ToList();
        // Two players hold five cards each and one start card is laid out, so 78 - 11 = 67 cards
        // stay in the pile.
        Assert.Equal(67, orders.Distinct().Count(order => order <= 78));
        Assert.NotEqual(orders.OrderBy(order => order), orders);
        // Each pile card's z equals its sorting order, and a null Animator state means it has not
        // been flipped.
        Assert.All(pile, card => Assert.Equal((card.GetSortingGroup().sortingOrder, null), (card.transform.position.z, State(card))));
    }

    [Fact]
    public void FiveCardsAreDealtToEachPlayerAndTheStartCardFaceUp()
    {
        Table("Ann", "Bo");
        foreach (Player player in All<Player>())
        {
            Dealt(player, player.ownedCards, 1.8f, 0f, 0.5f);
            Assert.All(player.ownedCards, card => Assert.Same(player, card.GetCardOwner()));
        }
        Card startCard = All<Card>().Single(card => card.startCard);
        Assert.Equal(((Vector3)AIDealer.Instance.dealerLoc, null, "RotateToBack"), (startCard.transform.position, startCard.GetCardOwner(), State(startCard)));

        Table("Ann");
        // With one player the start card is the only one that leaves the pile, and no card gets an
        // owner.
        Assert.Single(All<Card>(), card => card.transform.position.x != TarotCards.Instance.deckPos.x);
        Assert.All(All<Card>(), card => Assert.Null(card.GetCardOwner()));
    }

    [Fact]
    public void ChipsAreLaidDealtAndCounted()
    {
        Host host = Table("Ann", "Bo");
        Assert.Equal(40, All<Chip>().Count);
        // A chip whose first colour has red channel 1 is worth 5; every other chip is worth 10.
        Assert.All(All<Chip>(), chip => Assert.Equal(chip.chipColor[0].color.r == 1f ? 5 : 10, chip.point));
        string[] points = host.Show().Split('\n').Where(line => line.Contains("PlayerPoints")).ToArray();
        foreach (Player player in All<Player>())
        {
            Dealt(player, player.ownedChips, -1f, -2f, 0.3f);
            Assert.All(player.ownedChips, chip => Assert.Same(player, chip.owner));
            // Indexing by playerIndex relies on Show listing the PlayerPoints lines in seat order.
            Assert.Equal($"  PlayerPoints text \"Points: {player.ownedChips.Sum(chip => chip.point)}\"", points[player.playerIndex]);
        }

        Table("Ann");
        Assert.Empty(All<Chip>());
    }

    [Fact]
    public void NextTurnPassesInSeatOrderWithOneCardRemovedATurn()
    {
        Host host = Play(Table("Ann", "Bo"), "click NextTurnButton");
        Player ann = Seat(0), bo = Seat(1);
        Assert.Equal((true, false), (Marked(ann), Marked(bo)));
        // The current player's cards are raised to sorting order 16000 and turned to their backs.
        Assert.All(ann.ownedCards, card => Assert.Equal((16000, true, "RotateToBack"), (card.GetSortingGroup().sortingOrder, card.isOnTurn, State(card))));
        ann.SetRemovedCardBool(true);
        Assert.False(ann.CanRemoveCard());

        Play(host, "click NextTurnButton");
        Assert.Equal((false, true), (Marked(ann), Marked(bo)));
        Assert.All(bo.ownedCards, card => Assert.Equal(16000, card.GetSortingGroup().sortingOrder));
        Assert.All(ann.ownedCards, card => Assert.Equal((false, "RotateToFront"), (card.isOnTurn, State(card))));
        // When the turn passes, the former player's cards drop below 16000 to five distinct orders
        // and turn face front.
        Assert.Equal(5, ann.ownedCards.Select(card => card.GetSortingGroup().sortingOrder).Distinct().Count(order => order < 16000));
        Assert.True(ann.CanRemoveCard());

        // With two seats, the third click wraps the turn back to the first seat.
        Play(host, "click NextTurnButton");
        Assert.Equal((true, false), (Marked(ann), Marked(bo)));

        Table("Ann");
        Seat(0).SetRemovedCardBool(true);
        // With a single player, CanRemoveCard stays true even after a card is marked as removed.
        Assert.True(Seat(0).CanRemoveCard());
    }

    [Fact]
    public void CardIsFlippedAndTurnedWithTheMouse()
    {
        Host host = Table("Ann", "Bo");
        Card card = Seat(0).ownedCards[0];
        Press(host, card, "0");
        // Two single presses half a second apart do not flip the card; only the paired presses
        // that follow do.
        Press(host, card, "0");
        Assert.Null(State(card));
        Press(host, card, "0", "0");
        Assert.Equal("RotateToBack", State(card));
        Assert.Equal(Quaternion.Euler(0f, 0f, 90f), Press(host, card, "0 LeftControl"));
        Assert.True(card.GetComponent<Animator>().enabled);
        // A right press with Control returns the z rotation to 0, checked to four decimals.
        Assert.Equal(0f, Press(host, card, "1 LeftControl").z, 4);
        Assert.InRange(Press(host, card, "0 LeftShift 1").z, 0.1f, 0.5f);
        Assert.InRange(Press(host, card, "1 LeftShift 2").z, -0.5f, -0.1f);
        // Built from raw quaternion components, not from Euler angles.
        Quaternion upright = new Quaternion(0f, 180f, 0f, 0f);
        Assert.Equal(upright, Press(host, card, "1", "1"));

        card.GetComponent<Interact>().DisableCanInteract();
        // While interaction is disabled, none of these presses changes the rotation or the
        // Animator state.
        Assert.Equal(upright, Press(host, card, "0 LeftControl", "0", "1 LeftShift 1"));
        Assert.Equal("RotateToBack", State(card));
        card.GetComponent<Interact>().EnableCanInteract();
        Press(host, card, "0", "0");
        Assert.Equal("RotateToFront", State(card));
    }

    [Fact]
    public void SingleCardAndChipGlideToTheDiscardPosition()
    {
        Host host = Table("Ann", "Bo");
        Card card = All<Card>().First(card => card.transform.position.x == TarotCards.Instance.deckPos.x);
        Chip chip = All<Chip>().First(chip => chip.owner == null);
        AIDealer.Instance.DealSingleCard(card.gameObject, AIDealer.Instance.discardPos);
        AIDealer.Instance.DealSingleChip(chip.gameObject, AIDealer.Instance.discardPos);
        // The direct deal calls only start the glide; one second of frames (60) lets both objects
        // reach the discard position.
        Play(host, "wait 1");
        Assert.Equal(new Vector3[] { AIDealer.Instance.discardPos, AIDealer.Instance.discardPos }, new[] { card.transform.position, chip.transform.position });
    }

    [Fact]
    public void MenuButtonStartsANewGameAndExitQuits()
    {
        Host host = Table("Ann", "Bo");
        PlayerCreation firstNaming = PlayerCreation.Instance;
        Play(host, "click MainMenuButton", "wait 0.1");
        // Going back to the main menu empties the name list of the PlayerCreation instance from
        // the first game.
        Assert.Empty(firstNaming.playerNames);
        Assert.Contains("OnePlayerButton", host.Show());
        Play(host, "click TwoPlayerButton", "type Cy", "type Di", "wait 0.1", "click ExitButton");
        Assert.Equal(new[] { "Cy", "Di" }, All<Player>().Select(player => player.playerName.text));
        // ExitButton sets Application.hasQuit, which is what ends Program's read loop.
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void DebugLineShows()
    {
        Host host = Table("Ann");
        DebugUI.Instance.SetDebugText("a debug line");
        Assert.Contains("DebugText text \"a debug line\"", host.Show());
    }
}
