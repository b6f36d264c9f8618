/*
 * Animates one ingredient icon from its slot to an inventory position and reports the claim when
 * it arrives. SetUpNormalData must run first to record the icon's rest scale, position and
 * rotation, which every step either resets to or moves relative to. AnimateOut starts the chain: a
 * short drop down and to the left, then a shrink, fade and move to InventoryPosition. ResetObject
 * then restores the rest pose, raises OnItemClaimed and OnFinishMoved, and deactivates the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class IngredientUIMover : MonoBehaviour {

    public GameObject InventoryPosition;
    public GameObject IconObject;
    public Image GiftIcon;

    private int _ingredientId;
    /// <summary>
    /// Holds the quantity passed to AnimateOut, which OnItemClaimed reports unchanged.
    /// </summary>
    private int _ingredientCurrentQty;

    private Vector3 _normalScale;
    private Vector3 _normalPosition;
    private Quaternion _normalRotation;

    /// <summary>
    /// Empty default delegates let ResetObject invoke both events even when nothing is subscribed.
    /// </summary>
    public UnityAction<Sprite, int, int> OnItemClaimed = delegate (Sprite icon, int id, int qty){ };
    public UnityAction<IngredientUIMover> OnFinishMoved = delegate (IngredientUIMover mover) { };

    private void ScaleToNormal()
    {
        IconObject.transform.DOScale(_normalScale, 0.25f).SetEase(Ease.Linear);
    }

    public void AnimateOut(int quantity)
    {
        _ingredientCurrentQty = quantity;
        // Killing running tweens first stops a reused mover from carrying its old motion past
        // the reset below, without running the old claim's callbacks.
        IconObject.transform.DOKill();
        IconObject.transform.localScale = _normalScale;
        IconObject.transform.localPosition = _normalPosition;
        IconObject.transform.localRotation = _normalRotation;
        AnimateDown();
    }

    private void AnimateUp()
    {
        Vector3 target = _normalPosition;
        target.y += 50;
        IconObject.transform.DOMove(target, 0.1f).SetEase(Ease.Linear).OnComplete(AnimateRotate);
    }

    private void AnimateRotate()
    {
        Vector3 target = new Vector3(_normalRotation.x, _normalRotation.y, _normalRotation.z);
        target.z -= 360;
        IconObject.transform.DOLocalRotate(target, 0.3f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).OnComplete(AnimateDown);
    }

    private void AnimateDown()
    {
        Vector3 target = _normalPosition;
        // Example: from a rest position of (0, 0), the icon drops to (-20, -40) in local space
        // over 0.2 seconds.
        target.y -= 40;
        target.x -= 20;
        IconObject.transform.DOLocalMove(target, 0.2f).SetEase(Ease.Linear).OnComplete(MoveToInventory);
    }

    private void ScaleSmall()
    {
        // Shrinks to a quarter of the rest scale while the icon travels, over the same 0.5 seconds
        // as the move.
        IconObject.transform.DOScale(_normalScale / 4, 0.5f).SetEase(Ease.OutQuart);
    }

    private void MoveToInventory()
    {
        ScaleSmall();
        GiftIcon.DOFade(0.3f, 0.5f).SetEase(Ease.Linear);
        IconObject.transform.DOMove(InventoryPosition.transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(ResetObject);
    }

    private void ResetRotation()
    {
        IconObject.transform.localRotation = _normalRotation;
    }

    public void SetUpNormalData(int id)
    {
        _normalScale = IconObject.transform.localScale;
        _normalPosition = IconObject.transform.localPosition;
        _normalRotation = IconObject.transform.localRotation;
        _ingredientId = id;
    }

    private void ResetObject()
    {
        IconObject.transform.localPosition = _normalPosition;
        IconObject.transform.localScale = _normalScale;
        IconObject.transform.localRotation = _normalRotation;
        Color temp = GiftIcon.color;
        // Full opacity is restored here because MoveToInventory faded the icon to 0.3 alpha.
        temp.a = 1;
        GiftIcon.color = temp;
        OnItemClaimed(GiftIcon.sprite, _ingredientId, _ingredientCurrentQty);
        // Raised after the claim so pool owners can unhook their handlers before the object is
        // reused.
        OnFinishMoved(this);
        gameObject.SetActive(false);
    }
}
