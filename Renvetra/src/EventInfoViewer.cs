/*
 * Shows the player's tower-event score and a countdown to the board's reset date. SetEventInfo and
 * the resume handler compute the seconds left from the reset date and the local clock, then write
 * the label through UpdateTime. Update counts _timeLimit down each frame but only rewrites the
 * label once it crosses zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventInfoViewer : MonoBehaviour
{
    public Text HighScore;
    public Text Period;

    /// <summary>
    /// Seconds until the reset; zero or less means no countdown is running.
    /// </summary>
    private float _timeLimit;

    void Update()
    {
        if (_timeLimit > 0)
        {
            _timeLimit -= Time.deltaTime;

            // Fires once: afterwards _timeLimit is negative, so the outer check stops further
            // updates.
            if (_timeLimit < 0)
            {
                Period.text = "Event Ended";
            }
        }
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused == false)
        {
            double time = (OnyxController.Instance.TowerBoard.ResetDate - System.DateTime.Now).TotalSeconds;

            if (time > 0)
            {
                _timeLimit = (float)time;

                UpdateTime();
            }
            else if (_timeLimit > 0)
            {
                // The event ended while the app was away.
                _timeLimit = 0;
                Period.text = "Event Ended";
            }
        }
    }

    public void SetEventInfo()
    {
        Debug.Log("Score: " + OnyxController.Instance.TowerBoard.YourScore);
        HighScore.text = OnyxController.Instance.TowerBoard.YourScore + "";

        Debug.Log(OnyxController.Instance.TowerBoard.ResetDate.ToString());

        double time = (OnyxController.Instance.TowerBoard.ResetDate - System.DateTime.Now).TotalSeconds;

        // When the reset date has passed, _timeLimit and the label keep their earlier values.
        if (time > 0)
        {
            _timeLimit = (float)time;

            UpdateTime();

        }
    }

    private void UpdateTime()
    {
        if (_timeLimit > 0)
        {
            string timeLeft = string.Empty;
            // Integer division picks the largest whole unit: 90000 seconds gives 1 day, while 7200
            // gives 0 days and 2 hours, shown as "02 Hours Left".
            int day = (int)_timeLimit / 86400;

            if (day > 0)
            {
                Period.text = day + "Days Left";
            }
            else
            {
                int hour = (int)_timeLimit / 3600;

                if (hour > 0)
                {
                    if (hour < 10)
                    {
                        timeLeft = "0";
                    }

                    timeLeft += hour + " Hours Left";
                    Period.text = timeLeft;
                    return;
                }

                int minutes = (int)_timeLimit / 60;

                if (minutes > 0)
                {
                    if (minutes < 10)
                    {
                        timeLeft += "0";
                    }

                    timeLeft += minutes + " Minutes Left";
                    Period.text = timeLeft;
                    return;
                }

                // Below one minute the whole seconds are shown, zero-padded below 10.
                int seconds = (int)_timeLimit;
                if (seconds > 0)
                {
                    if (seconds < 10)
                    {
                        timeLeft += "0";
                    }

                    timeLeft += seconds + "Seconds Left";
                    Period.text = timeLeft;
                }
            }
        }
    }
}
