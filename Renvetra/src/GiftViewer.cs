/*
 * Drives a tappable gift icon that flies out from a fairy position, can then be tapped, and
 * finally plays a chain of tweens into an inventory position before hiding itself. SetUpNormalData
 * records the resting transform that AnimateIn, AnimateOut and ResetGift restore, so it must run
 * before either animation. CheckClick raycasts a touch through the EventSystem and calls ClickGift
 * on each gift it hits, which raises OnGiftClicked. AnimateOut chains AnimateUp, AnimateRotate,
 * AnimateDown, ScaleSmall and MoveToInventory through DOTween completion callbacks and ends in
 * ResetGift, which raises OnGiftClaimed. _isClickable blocks taps from AnimateOut until that
 * reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening.Plugins.Options;


public class GiftViewer : MonoBehaviour
{
    public GameObject InventoryPosition;
    public GameObject FairyPosition;
    public GameObject IconObject;
    public Image GiftIcon;

    public UnityAction<int> OnGiftClicked = delegate { };
    public UnityAction<int> OnGiftClaimed = delegate { };

    public int Index;
    public int Id;

    private Vector3 _normalScale;
    private Vector3 _normalPosition;
    private Quaternion _normalRotation;

    /// <summary>
    /// Cleared by AnimateOut so that taps during the out animation are ignored; ResetGift sets it
    /// again.
    /// </summary>
    private bool _isClickable = true;

    /// <summary>
    /// Does nothing while a main order event plays. Only the first touch counts, and only in the
    /// Began, Stationary or Moved phase, so a held finger starts a new raycast on each call.
    /// </summary>
    public void CheckClick() {
        if (MainOrderEventController.Instance.IsEventPlaying) {
            return;
        }

        if (Input.touchCount > 0 &&
           (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved)) {
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.position = Input.GetTouch(0).position;
            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, raycastResults);
            StartCoroutine(ClaimGifts(raycastResults));
        }
    }

    /// <summary>
    /// Walks every raycast hit. GetComponentInParent lets a hit on a child such as the icon still
    /// find the gift. The loop waits 0.1 seconds after each hit, whether or not it belonged to a
    /// gift.
    /// </summary>
    private IEnumerator ClaimGifts(List<RaycastResult> results) {
        for (int i = 0; i < results.Count; i++) {
            GiftViewer gift = results[i].gameObject.GetComponentInParent<GiftViewer>();
            if (gift != null)
                gift.ClickGift();

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Ignored while a tavern UI is open or while this gift is flying out.
    /// </summary>
    public void ClickGift() {
        if (TavernUIController.Instance.IsUIOpened ||
            !_isClickable) {
            return;
        }
        OnGiftClicked(Index);
    }

    public void AnimateIn() {
        gameObject.SetActive(true);
        gameObject.transform.localScale = _normalScale;
        gameObject.transform.localRotation = _normalRotation;
        // Color is a struct, so the copy is edited and assigned back; this restores full opacity
        // after MoveToInventory's fade to 0.3.
        Color tempColor = GiftIcon.color;
        tempColor.a = 1f;
        GiftIcon.color = tempColor;

        Vector3 targetRotation = new Vector3(_normalRotation.x, _normalRotation.y, _normalRotation.z);
        targetRotation.z = targetRotation.z - 720f;

        // Random landing offset in local space: x from -200 to 130 and y from -50 to 100.
        Vector3 localMovePosition = new Vector3(Random.Range(-200f, 130f), Random.Range(-50f, 100f));

        gameObject.transform.position = FairyPosition.transform.position;
        // Over 0.5 seconds the gift grows to 1.5 times its rest scale, spins 720 degrees added to
        // its current rotation and moves to the offset. ScaleToNormal then shrinks it back over
        // 0.25 seconds, and ResetRotation snaps the rotation to rest.
        gameObject.transform.DOScale(_normalScale * 1.5f, 0.5f).SetEase(Ease.Linear).OnComplete(ScaleToNormal);
        gameObject.transform.DOLocalRotate(targetRotation, 0.5f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).OnComplete(ResetRotation);
        gameObject.transform.DOLocalMove(localMovePosition, 0.5f).SetEase(Ease.Linear);
    }

    private void ScaleToNormal() {
        gameObject.transform.DOScale(_normalScale, 0.25f).SetEase(Ease.Linear);
    }

    public void AnimateOut() {
        // Finishes any tweens still running on the transform, such as an unfinished AnimateIn,
        // before the gift snaps to its rest scale and rotation.
        DOTween.Complete(gameObject.transform);
        gameObject.transform.localScale = _normalScale;
        gameObject.transform.localRotation = _normalRotation;

        _isClickable = false;
        AnimateUp();
    }

    void AnimateUp() {
        // The whole sequence runs 0.1 s up by 50, a 0.3 s spin, 0.2 s down, then 0.5 s to the
        // inventory, so the gift is claimed about 1.1 seconds after AnimateOut.
        Vector3 targetMovement = gameObject.transform.localPosition;
        targetMovement.y += 50f;

        gameObject.transform.DOLocalMove(targetMovement, 0.1f, false).SetEase(Ease.Linear).OnComplete(AnimateRotate);
    }

    void AnimateRotate() {
        Vector3 targetRotation = new Vector3(_normalRotation.x, _normalRotation.y, _normalRotation.z);
        targetRotation.z = targetRotation.z - 360f;
        gameObject.transform.DOLocalRotate(targetRotation, 0.3f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).OnComplete(AnimateDown);
    }

    void AnimateDown() {
        // Read at this point, so the drop of 90 and the shift of 20 are measured from where
        // AnimateUp left the gift, 50 above its tap position.
        Vector3 targetMovement = gameObject.transform.localPosition;
        targetMovement.y -= 90f;
        targetMovement.x -= 20f;

        // Both tweens end together after 0.2 seconds; ScaleSmall and MoveToInventory then run side
        // by side for 0.5 seconds.
        gameObject.transform.DOScale(_normalScale * 1.2f, 0.2f).SetEase(Ease.Linear).OnComplete(ScaleSmall);
        gameObject.transform.DOLocalMove(targetMovement, 0.2f, false).SetEase(Ease.Linear).OnComplete(MoveToInventory);
    }

    void ScaleSmall() {
        gameObject.transform.DOScale(_normalScale / 2, 0.5f).SetEase(Ease.InQuart);
    }

    void MoveToInventory() {
        GiftIcon.DOFade(0.3f, 0.5f).SetEase(Ease.Linear);
        // Moves in world space toward the inventory object's world position, unlike the local
        // moves earlier in the chain.
        gameObject.transform.DOMove(InventoryPosition.transform.position, 0.5f, false).SetEase(Ease.Linear).OnComplete(ResetGift);
    }

    void ResetGift() {
        gameObject.transform.localPosition = _normalPosition;
        gameObject.transform.localScale = _normalScale;
        gameObject.transform.localRotation = _normalRotation;

        Color tempColor = GiftIcon.color;
        tempColor.a = 1f;
        GiftIcon.color = tempColor;

        // Raised before Index is cleared, so listeners receive the gift's slot; afterwards Index
        // is -1 and the sprite is null until they are set again.
        OnGiftClaimed(Index);
        Index = -1;
        GiftIcon.sprite = null;

        gameObject.SetActive(false);
        _isClickable = true;
    }

    void ResetRotation() {
        gameObject.transform.localRotation = _normalRotation;
    }

    /// <summary>
    /// Must be called while the gift sits at its resting transform; the values captured here are
    /// what every animation returns to.
    /// </summary>
    public void SetUpNormalData() {
        _normalScale = gameObject.transform.localScale;
        _normalPosition = gameObject.transform.localPosition;
        _normalRotation = gameObject.transform.localRotation;
    }
}
