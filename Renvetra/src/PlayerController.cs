using System.Collections;
using UnityEngine;

/// <summary>
/// The player character in the tavern: wanders between random spots along the floor until a story
/// scene stops it.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public CharacterMover PlayerMover;
    public CharacterAnimator PlayerAnimator;

    /// <summary>
    /// Local x range the player wanders in, and the pause between walks in seconds.
    /// </summary>
    public float MinX = -2f;
    public float MaxX = 2f;
    public float MinWait = 2f;
    public float MaxWait = 5f;

    private Coroutine _randomMove;

    private void Start()
    {
        PlayerMover.OnCharacterMoved += AnimateIdle;
        AnimateIdle();
        StartMove();
    }

    public void StartMove()
    {
        StopRandomMove();
        _randomMove = StartCoroutine(RandomMove());
    }

    public void StopRandomMove()
    {
        if (_randomMove != null)
        {
            StopCoroutine(_randomMove);
            _randomMove = null;
        }
        PlayerMover.PlaceCharacterTo(PlayerMover.transform.localPosition);
    }

    public void AnimateWalk()
    {
        PlayerAnimator.AnimateWalk();
    }

    private void AnimateIdle()
    {
        PlayerAnimator.AnimateIdle();
    }

    private IEnumerator RandomMove()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(MinWait, MaxWait));
            Vector3 target = PlayerMover.transform.localPosition;
            target.x = Random.Range(MinX, MaxX);
            AnimateWalk();
            PlayerMover.MoveLocalTo(target);
        }
    }
}
