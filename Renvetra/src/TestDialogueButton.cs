/*
 * Forwards a UI click to OnClicked with this button's Id; the empty default action lets Invoke run
 * before anyone subscribes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TestDialogueButton : MonoBehaviour
{
    public UnityAction<int> OnClicked = new UnityAction<int>((int id) => { });

    public Text IDText;

    public int Id;

    public void Click()
    {
        OnClicked.Invoke(Id);
    }


}
