/*
 * Singleton that writes a given string into one TextMeshPro label for on-screen debug output.
 */
using UnityEngine;
using TMPro;

public class DebugUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI debugText;

    public static DebugUI Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void SetDebugText(string text)
    {
        debugText.text = text;
    }
}
