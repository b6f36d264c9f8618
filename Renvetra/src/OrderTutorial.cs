/*
 * A fairy tutorial that also raises OnClose after the base close.
 */
using UnityEngine;
using UnityEngine.Events;

public class OrderTutorial : FairyTutorial
{
  public UnityAction OnClose = () => {};

  public override void CloseTutorial()
  {
    base.CloseTutorial();
    OnClose?.Invoke();
  }
}
