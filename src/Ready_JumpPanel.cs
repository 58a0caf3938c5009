/*
 * Counts down before a jump race, then hides itself, shows the main panel and turns play on
 * through OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ready_JumpPanel : MonoBehaviour
{
    public Image image;
    public Text text;
    public Transform MainPanel;

    float timecount = 6;
    float time;

    private void LateUpdate()
    {
        TimeRun();
    }

    public void TimeRun()
    {
        time += Time.deltaTime;
        // Ticks once per accumulated second: starting from 6 it shows 5, 4, 3, 2, 1, then Go, and
        // closes on the seventh tick. time resets to 0 on each tick, so any overshoot past the
        // second is dropped.
        if (timecount >= 0&& time >=1)
        {
            if (timecount == 0)
            {
                transform.gameObject.SetActive(false);
                MainPanel.gameObject.SetActive(true);
            }
            else
            {
                timecount--;
                if (timecount <= 5)
                {
                    if(timecount == 0)
                    {
                        text.text = "Go";
                    }
                    else
                    {
                        text.text = timecount.ToString();
                    }          
                }
                else
                {
                    text.text = "Ready";
                }
            }
            time = 0;
        }  
    }

    private void OnDisable()
    {
        // Disabling this panel is what starts Jump_Panel's match timer.
        GameManagerJump.instance.isplay = true;
    }
}
