/*
 * Counts down from 90 seconds after ResetTimer is called, writes the time as mm:ss each frame and
 * logs once when it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerCount : MonoBehaviour
{
    public Text _text;

    private int min_t;
    private int second_t;
    public float seconds = 90f;

    private bool timerStart;

    // Start is called before the first frame update
    void Start()
    {
        timerStart = true;
    }

    public void ResetTimer()
    {
        timerStart = false;
        seconds = 90f;
    }


    // Update is called once per frame
    void Update()
    {
        // The flag is inverted: false means counting, so the timer stays idle from Start until
        // ResetTimer clears it.
        if (!timerStart)
        {
            seconds -= Time.deltaTime;
            min_t = Mathf.FloorToInt(seconds / 60f);
            // For example, 75.4 seconds gives 1 minute and 15 seconds, shown as 01:15.
            second_t = Mathf.FloorToInt(seconds - min_t * 60);

            // Flooring makes this fire once less than a second remains; 0.7 seconds shows 00:00.
            if (second_t <= 0 && min_t <= 0)
            {
                timerStart = true;
                TimerOver();
            }

            _text.text = string.Format("{0:00}:{1:00}", min_t, second_t);
        }
    }

    void TimerOver()
    {
        Debug.Log("TimerOver");
    }
}
