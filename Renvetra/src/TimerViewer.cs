/*
 * Shows a countdown made of text and a progress bar that is measured against the wall clock. Times
 * are whole seconds since a fixed UTC epoch. The remaining time is always recomputed as the
 * cooking time minus (now minus the start time), so pauses and app suspension do not drift it.
 * StartTimer sets the state and chooses between the finish and ads buttons. Update refreshes the
 * text each frame. When time runs out, Update hides the object and raises OnTimerFinished. The bar
 * is driven by a tween, which is rebuilt in SetTimeBar whenever the timing may have changed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Timer viewer
/// </summary>
public class TimerViewer : MonoBehaviour
{
    public GameObject Timer;
    public Text TimerText;
    public Slider TimerBar;
    public int Type;

    public GameObject FinishButton;
    public GameObject AdsButton;

    private bool _isCooking = false;
    private int _cookingTime = 0;
    private int _startTime;

    public float AdsChance = 0.3f;

    public UnityEngine.Events.UnityAction<TimerViewer, int> OnTimerFinished = delegate (TimerViewer timer, int type) { };
    public UnityEngine.Events.UnityAction OnFinishClicked = delegate () { };
    public UnityEngine.Events.UnityAction OnAdsClicked = delegate () { };

    private bool _isFoodTimer = true;

    private void Update()
    {
        if (_isCooking)
        {
            // The same epoch is used in StartTimer and SetTimeBar, and start times passed in must
            // use it too.
            int currentTimeStamp = (int)(System.DateTime.UtcNow - new System.DateTime(2000, 1, 1)).TotalSeconds;
            int delta = currentTimeStamp - _startTime;

            if (_cookingTime - delta <= 0)
            {
                _isCooking = false;
                // The object is hidden before listeners run, so Update stops and listeners can
                // reuse the viewer right away.
                this.gameObject.SetActive(false);
                OnTimerFinished(this, Type);
            }
            else
            {
                SetTimerText(_cookingTime - delta, _isFoodTimer);
            }
        }
    }

    /// <summary>
    /// Set timer text
    /// </summary>
    /// <param name="time">time in second</param>
    /// <param name="isFoodTimer">is the timer for food</param>
    public void SetTimerText(int time, bool isFoodTimer)
    {
        string timer = string.Empty;

        // Worked example: 3725 s gives hour 1, minute 2 and second 5, shown as "01:02:05".
        int hour = time / 3600;
        int minute = (time - (hour * 3600)) / 60;
        int second = time - (hour * 3600) - (minute * 60);

        // Food timers always include the hour field, so 65 s shows as "00:01:05". Other timers
        // show it only from one hour up, so 65 s shows as "01:05".
        if (isFoodTimer || hour > 0)
        {
            if (hour == 0)
            {
                timer = "00:";
            }
                
            else 
            {
                if (hour < 10)
                {
                    timer = "0";
                }

                // Hours of ten or more are printed without padding, for example "12:".
                timer += hour + ":";
            }
        }

        if (minute == 0)
        {
            timer += "00:";
        }
        else
        {
            if (minute < 10)
            {
                timer += "0";
            }

            timer += minute + ":";
        }

        if (second == 0)
        {
            timer += "00";
        }
        else
        {
            if(second < 10)
            {
                timer += "0";
            }

            timer += second;
        }
       
        TimerText.text = timer;
    }

    /// <summary>
    /// Start the timer
    /// </summary>
    /// <param name="cookingTime">time in second</param>
    /// <param name="isFoodTimer">is the timer for food</param>
    public void StartTimer(int cookingTime, int startTime, bool isFoodTimer = true, bool isAdsAvailable = false)
    {
        _isCooking = true;
        _cookingTime = cookingTime;
        _startTime = startTime;
        // The bar starts full, then SetTimeBar sets it to the fraction actually remaining, since
        // startTime may be in the past.
        TimerBar.value = 1f;

        int currentTimeStamp = (int)(System.DateTime.UtcNow - new System.DateTime(2000, 1, 1)).TotalSeconds;

        int delta = currentTimeStamp - startTime;

        _isFoodTimer = isFoodTimer;
        SetTimerText(_cookingTime - delta, isFoodTimer);
        SetTimeBar();

        // Button choice happens only on prefabs that have both buttons. With ads available, the
        // ads button replaces the finish button.
        if (AdsButton != null && FinishButton != null)
        {
            if (isAdsAvailable)
            {
                CheckFinish();
            }
            else
            {
                AdsButton.SetActive(false);
                FinishButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Check finish button and ads
    /// </summary>
    private void CheckFinish()
    {
        AdsButton.SetActive(true);
        FinishButton.SetActive(false);
    }

    /// <summary>
    /// Animates time bar
    /// </summary>
    private void SetTimeBar()
    {
        // Completing the previous tween first keeps two tweens from fighting over the slider
        // value.
        TimerBar.DOComplete(false);

        int currentTimeStamp = (int)(System.DateTime.UtcNow - new System.DateTime(2000, 1, 1)).TotalSeconds;

        int delta = currentTimeStamp - _startTime;

        if (_cookingTime > 0)
        {
            // Example: a cooking time of 60 s with 15 s elapsed gives 0.75, then the bar tweens to
            // 0 over the remaining 45 s. An overdue timer is clamped to 0.
            float value = (float)(_cookingTime - delta) / (float)_cookingTime;

            if (value < 0f)
            {
                value = 0f;
            }
            TimerBar.value = value;

            TimerBar.DOValue(0, (int)(_cookingTime - delta)).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Recalculate animation when lost focus
    /// </summary>
    /// <param name="value"></param>
    void OnApplicationPause(bool value)
    {
        // The value is false when the app resumes. The tween is then rebuilt from the wall clock,
        // because the time spent suspended is not reflected in it.
        if (!value)
        {
            SetTimeBar();
        }
    }

    /// <summary>
    /// Display timer or not
    /// </summary>
    /// <param name="value">display boolean</param>
    public void DisplayTimer(bool value)
    {
        Timer.SetActive(value);

        if (value)
        {
            SetTimeBar();
        }
    }

    /// <summary>
    /// Calls when finish clicked
    /// </summary>
    public void ClickFinish()
    {
        OnFinishClicked();
    }

    /// <summary>
    /// Calls when ads clicked
    /// </summary>
    public void ClickAds()
    {
        OnAdsClicked();
    }

    public void UpdateStartTime(int startTime)
    {
        // The text catches up on the next Update, but the bar tween must be rebuilt now because
        // its duration was fixed when it was created.
        _startTime = startTime;
        SetTimeBar();
    }
}
