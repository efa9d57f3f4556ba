/*
 * Loads the MainMenu scene in place of the current one when BackToMainMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToMainMenuScript : MonoBehaviour
{
    public void BackToMainMenu() {
        SceneManager.LoadScene("MainMenu");
    }
}
