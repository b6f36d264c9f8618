/*
 * Fills a slider linearly to full over the charge's remaining time, and shows or hides its
 * container.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ChargeBarViewer : MonoBehaviour {
    public Slider ChargeBar;
    public GameObject ChargeObject;

    private float _totalTime;
    private float _current;
    public void StartCharge(float totalTime, float current)
    {
        ChargeBar.DOComplete();

        // E.g. totalTime 10, current 4: starts at 0.4 and fills over 6 seconds.
        ChargeBar.value = current / totalTime;

        // Runs the remaining time from that fraction.
        ChargeBar.DOValue(1, totalTime - current).SetEase(Ease.Linear);
    }

    public void DisplayBar(bool value)
    {
        ChargeObject.SetActive(value);
    }
}
