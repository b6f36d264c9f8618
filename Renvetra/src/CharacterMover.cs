using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Walks a tavern character at Speed units a second and reports each arrival: OnCharacterMoved
/// after MoveTo/MoveLocalTo, OnCharacterMovedIn after MoveIn, OnCharacterMovedOut after MoveOut.
/// A tap raises OnCharacterClicked while IsClickable and nothing covers the tavern.
/// </summary>
public class CharacterMover : MonoBehaviour
{
    public float Speed = 2f;
    public bool IsClickable = true;
    /// <summary>
    /// Local position off screen, where MoveOut walks to and PlaceCharacterOut puts the character.
    /// </summary>
    public Vector3 OutPosition = new Vector3(8f, 0f, 0f);

    public UnityAction OnCharacterClicked = () => { };
    public UnityAction OnCharacterMoved = () => { };
    public UnityAction OnCharacterMovedIn = () => { };
    public UnityAction OnCharacterMovedOut = () => { };

    private enum MoveType { None, Move, In, Out }

    private MoveType _moveType;
    private bool _isLocal;
    private Vector3 _target;

    private void OnMouseUpAsButton()
    {
        if (!IsClickable)
            return;
        // As the tavern's other scene objects, a character ignores taps under an open panel or
        // during a story scene.
        if (MainOrderEventController.Instance.IsEventPlaying)
            return;
        if (TavernUIController.Instance.IsUIOpened)
            return;
        if (PlayerUIController.Instance.IsUIOpened)
            return;
        if (GeneralUIController.Instance.IsUIOpened)
            return;

        OnCharacterClicked();
    }

    private void Update()
    {
        if (_moveType == MoveType.None)
            return;

        Vector3 current = _isLocal ? transform.localPosition : transform.position;
        Vector3 diff = _target - current;
        float step = Speed * Time.deltaTime;
        bool arrived = diff.magnitude <= step;
        Vector3 next = arrived ? _target : current + diff * (step / diff.magnitude);
        if (_isLocal)
            transform.localPosition = next;
        else
            transform.position = next;

        if (!arrived)
            return;

        MoveType finished = _moveType;
        _moveType = MoveType.None;
        // Handlers read the delegate at arrival, so subscriptions made during the walk are called.
        if (finished == MoveType.Move)
            OnCharacterMoved();
        else if (finished == MoveType.In)
            OnCharacterMovedIn();
        else
            OnCharacterMovedOut();
    }

    public void MoveTo(Vector3 position)
    {
        StartMove(MoveType.Move, position, false);
    }

    public void MoveLocalTo(Vector3 localPosition)
    {
        StartMove(MoveType.Move, localPosition, true);
    }

    public void MoveIn(Vector3 localPosition)
    {
        StartMove(MoveType.In, localPosition, true);
    }

    public void MoveOut()
    {
        StartMove(MoveType.Out, OutPosition, true);
    }

    public void PlaceCharacterTo(Vector3 localPosition)
    {
        _moveType = MoveType.None;
        transform.localPosition = localPosition;
    }

    /// <summary>
    /// Off screen the character cannot be tapped.
    /// </summary>
    public void PlaceCharacterOut()
    {
        PlaceCharacterTo(OutPosition);
        IsClickable = false;
    }

    public void FaceLeft()
    {
        Vector3 scale = transform.localScale;
        scale.x = -Mathf.Abs(scale.x);
        transform.localScale = scale;
    }

    public void FaceRight()
    {
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x);
        transform.localScale = scale;
    }

    private void StartMove(MoveType type, Vector3 target, bool isLocal)
    {
        _moveType = type;
        _target = target;
        _isLocal = isLocal;

        // Walks facing the way it goes.
        float current = isLocal ? transform.localPosition.x : transform.position.x;
        if (target.x < current)
            FaceLeft();
        else if (target.x > current)
            FaceRight();
    }
}
