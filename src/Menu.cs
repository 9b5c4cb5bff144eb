using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    // Reference of this UI manager
    public static Menu instance;

    // Reference of winning text
    public Text textFinish;

    // Reference of time speeding text
    public Text timeText;

    // Camera
    public GameObject cam;

    // Before first frame
    private void Awake()
    {
        // The first Menu to wake stays the shared instance; later ones never replace it.
        if (instance == null)
        {
            instance = this;
        }
    }

    // Stop time because the running of the agent for a while and display the winning message
    public void WinGame()
    {
        Time.timeScale = 0;
        textFinish.text = "You reach the 'Backpack'";
    }

    // Stop time because the UCAV is dead and display the gameover message
    public void LoseGame()
    {
        Time.timeScale = 0;
        textFinish.text = "Game Over";
    }

    // Rerun the game
    public void PlayAgain()
    {
        Scene s = SceneManager.GetActiveScene();
        // Time scale survives scene loads, so reset it here or the reloaded scene starts paused
        // after a win or loss.
        Time.timeScale = 1;
        SceneManager.LoadScene(s.name);
    }
}
