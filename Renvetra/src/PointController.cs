/*
 * Shows floating combat text on a single reused object: damage numbers, MISS, blocked hits and
 * labels such as CRITICAL. Every method activates PointGO, places it, sets the text and starts a
 * coroutine. Most play the IsShown animator trigger and hide the object 0.6 seconds later, while
 * MoveSpecialPoint tweens it upward and fades it with DOTween. Inactivate finishes running tweens,
 * hides the object and invokes OnFinishShown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

public class PointController : MonoBehaviour
{
    public GameObject PointGO;
    public Text HitPoint;
    public float TextDuration;

    /// <summary>
    /// Starts as an empty delegate so Inactivate can invoke it without a null check.
    /// </summary>
    public UnityEngine.Events.UnityAction OnFinishShown = delegate { };

    public Animator PointAnim;

    /// <summary>
    /// YPercentage is the fraction of screen height the special text rises: at 0.1 on a 1080-pixel
    /// screen it moves 108 pixels.
    /// </summary>
    public float YPercentage = 0.1f, BottomPercentage = 0.1f;

    void Start()
    {

    }

    public void MovePoint(float damage, Vector3 position)
    {
        PointGO.SetActive(true);
        PointGO.transform.position = position;
        // The cast truncates toward zero, so 12.9 shows as 12.
        HitPoint.text = ((int)damage) + "";
        HitPoint.color = Color.red;
        if (damage <= 0)
            HitPoint.text = "MISS";

        StartCoroutine(AnimatePoint());
    }

    public void MoveSpecialPoint(float damage)
    {
        PointGO.SetActive(true);
        // Placed 200 pixels above the screen centre, in screen coordinates.
        PointGO.transform.position = new Vector3(Screen.width / 2, Screen.height / 2 + 200);
        // The font size grows by 10 for this hit; Move restores it, with the faded alpha, at the end.
        HitPoint.fontSize += 10;
        HitPoint.text = damage + "";

        StartCoroutine(Move());
    }

    public void MovePlayerPoint(float damage, Vector3 position)
    {
        PointGO.SetActive(true);
        PointGO.transform.position = position;
        HitPoint.text = ((int)damage) + "";
        HitPoint.color = Color.red;

        StartCoroutine(AnimatePoint());
    }

    public void MovePlayerPointSuperBlocked(float damage, Vector3 position)
    {
        PointGO.SetActive(true);
        PointGO.transform.position = position;
        HitPoint.text = ((int)damage) + "";
        HitPoint.color = new Color(240f / 255f, 231f / 255f, 67f / 255f);

        StartCoroutine(AnimatePoint());
    }

    public void MovePlayerPointBlocked(float damage, Vector3 position)
    {
        PointGO.SetActive(true);
        PointGO.transform.position = position;
        HitPoint.text = ((int)damage) + "";
        HitPoint.color = new Color(0f, 128f / 255f, 1f);
        StartCoroutine(AnimatePoint());
    }

    public void MoveBlocked(Vector3 position)
    {
        PointGO.SetActive(true);
        position.y -= 100.0f;
        PointGO.transform.position = position;
        HitPoint.text = "SUPER BLOCK";
        StartCoroutine(AnimatePoint());
    }

    public void MoveCritical(Vector3 position)
    {
        PointGO.SetActive(true);
        position.y += 100.0f;
        PointGO.transform.position = position;
        HitPoint.text = "CRITICAL";
        StartCoroutine(AnimatePoint());
    }

    IEnumerator Move()
    {
        yield return new WaitForSeconds(0.1f);
        PointGO.transform.DOMove(PointGO.transform.position + Vector3.up * Screen.height * YPercentage, TextDuration);
        HitPoint.DOFade(0f, TextDuration).SetEase(Ease.InCirc).OnComplete(() =>
        {
            // Undoes the +10 size and restores full alpha so the next text starts from the normal
            // look.
            HitPoint.fontSize -= 10;
            HitPoint.color = new Color(HitPoint.color.r, HitPoint.color.g, HitPoint.color.b, 1f);
            Inactivate();
        });
    }



    void Inactivate()
    {
        // Completes any tweens still running on the object and its text before hiding it.
        PointGO.transform.DOComplete();
        HitPoint.DOComplete();
        PointGO.SetActive(false);
        OnFinishShown();
    }

    private IEnumerator AnimatePoint()
    {
        yield return new WaitForSeconds(0.1f);
        PointAnim.SetTrigger("IsShown");
        // Hidden 0.5 seconds after the trigger, 0.6 seconds after the call.
        yield return new WaitForSeconds(0.5f);
        Inactivate();
    }
}
