/*
 * Wires the menu buttons: one clears the entered player names and icons and reloads scene 0, the
 * other quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour
{
    [SerializeField] private Button mainMenuButton;
    [SerializeField] private Button exitButton;

    void Awake()
    {
        mainMenuButton.onClick.AddListener(() =>
        {
            PlayerCreation.Instance.ClearPlayerInfo();
            SceneManager.LoadScene(0);
        });
        exitButton.onClick.AddListener(() =>
        {
            Application.Quit();
        });
    }
}
