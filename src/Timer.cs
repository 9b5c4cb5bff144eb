/*
 * Counts time down each frame, shows it rounded to whole seconds, and opens the menu with a loss
 * once it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public float time = 60;
    public Text timeText;
    public GameObject menu;

    // Update is called once per frame
    void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
        }

        timeText.text= "Time: " + Mathf.Round(time).ToString();

        if (time <= 0){
            menu.SetActive(true);
            menu.GetComponent<Menu>().LoseGame();
        }

    }
}
