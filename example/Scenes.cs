// The game's two scenes as its Unity scene files would hold them, built in code: 0 the menu, 1 the table.
// Art is a blank placeholder; what the scripts hold in code is not repeated here.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Keys are build indices: Engine.Start loads the entry for 0 first, and each value builds that
    /// scene's objects when the scene is loaded.
    /// </summary>
    public static readonly Dictionary<int, Action> ByBuildIndex = new Dictionary<int, Action> { [0] = Menu, [1] = Table };

    /// <summary>
    /// A prefab stays out of GameObject.all, so Show and Find never see it. Instantiate runs this
    /// lambda on each clone, so every card gets its own renderer, collider, text, animator and
    /// sorting group.
    /// </summary>
    private static readonly GameObject cardPrefab = GameObject.Prefab("Card", card =>
    {
        card.AddComponent<SpriteRenderer>();
        card.AddComponent<Collider2D>();
        // SetFields writes fields by name through reflection, private ones included. A name that
        // matches no field makes GetField return null, and then the call throws.
        card.AddComponent<Card>().SetFields(("cardNameText", card.AddComponent<TextMeshPro>()));
        card.AddComponent<Interact>().SetFields(("animator", card.AddComponent<Animator>()), ("sortingGroup", card.AddComponent<SortingGroup>()));
    });

    private static readonly GameObject chipPrefab = GameObject.Prefab("Chip", chip =>
    {
        chip.AddComponent<SortingGroup>();
        chip.AddComponent<Chip>().chipColor = new[] { chip.AddComponent<SpriteRenderer>() };
    });

    private static readonly GameObject playerPrefab = GameObject.Prefab("Player", player =>
    {
        // The marker is created inactive, so Show, Find and the per-frame Start and Update skip it
        // and anything under it until something calls SetActive(true).
        GameObject turnMarker = new GameObject("TurnMarker", player);
        turnMarker.SetActive(false);
        Player component = player.AddComponent<Player>();
        component.playerName = Add<TextMeshPro>("PlayerName", player);
        component.playerIcon = Add<RawImage>("PlayerIcon", player);
        component.SetFields(("turnImage", turnMarker), ("area", player.AddComponent<Collider2D>()), ("playerPointsText", Add<TextMeshPro>("PlayerPoints", player)));
    });

    private static void Menu()
    {
        new GameObject("LobbyManager").AddComponent<LobbyManager>();
        GameObject selector = new GameObject("PlayerCountSelector");
        // The four buttons are children of the selector, and the selector object itself fills
        // PlayerCountSelectorUI.
        selector.AddComponent<PlayerCountSelector>().SetFields(("OnePlayerButton", Add<Button>("OnePlayerButton", selector)),
            ("TwoPlayerButton", Add<Button>("TwoPlayerButton", selector)), ("ThreePlayerButton", Add<Button>("ThreePlayerButton", selector)),
            ("FourPlayerButton", Add<Button>("FourPlayerButton", selector)), ("PlayerCountSelectorUI", selector));
        GameObject naming = new GameObject("PlayerCreation");
        PlayerCreation playerCreation = naming.AddComponent<PlayerCreation>();
        TMP_InputField nameField = Add<TMP_InputField>("NameField", naming);
        // Host's type action finds the first active TMP_InputField, which is this one in the menu.
        // It sets the field's text and invokes onSubmit, so the typed line reaches
        // PlayerCreation.GetInput.
        nameField.onSubmit.AddListener(playerCreation.GetInput);
        playerCreation.SetFields(("playerNumberText", Add<TextMeshProUGUI>("PlayerNumberText", naming)), ("inputField", nameField),
            ("iconButton", Add<Button>("IconButton", naming)), ("image", Add<RawImage>("IconPreview", naming)),
            ("defaultIcon", new Texture2D(64, 64) { name = "DefaultIcon" }));
    }

    private static void Table()
    {
        GameObject table = new GameObject("Table");
        table.AddComponent<SpawnPlayer>().SetFields(("playerPrefab", playerPrefab), ("loadingScreen", Add<Animator>("LoadingScreen", table)));
        table.AddComponent<TarotCards>().SetFields(("cardPrefab", cardPrefab));
        // All table scripts share one object, and Engine.Send visits its MonoBehaviours in the
        // order they were added, so this order is the order in which their Start and Update run
        // each frame.
        table.AddComponent<CardManager>();
        table.AddComponent<CardShuffler>();
        table.AddComponent<AIDealer>();
        table.AddComponent<ChipManager>();
        table.AddComponent<TarotChips>();
        // The three arrays line up by index: chip 0 sits at (-6, -4.5) with colour (1, 0, 0) and 5
        // points, and chip 1 sits at (1, -4.5) with (0, 0, 1) and 10 points.
        table.AddComponent<ChipsSpawner>().SetFields(("chipsPrefab", chipPrefab),
            ("chipsPos", new[] { new Vector2(-6f, -4.5f), new Vector2(1f, -4.5f) }),
            ("chipsColor", new[] { new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f) }), ("chipsPoint", new[] { 5, 10 }));
        table.AddComponent<TurnScript>().SetFields(("nextTurnButton", Add<Button>("NextTurnButton", table)));
        table.AddComponent<MainMenuUI>().SetFields(("mainMenuButton", Add<Button>("MainMenuButton", table)), ("exitButton", Add<Button>("ExitButton", table)));
        table.AddComponent<DebugUI>().SetFields(("debugText", Add<TextMeshProUGUI>("DebugText", table)));
    }

    private static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return new GameObject(name, parent).AddComponent<T>();
    }
}
