/*
 * Gives a button a press effect by shrinking this GameObject's scale in Pressed and restoring it
 * in Release, both ignored while the button is missing or not interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPressedAnimation : MonoBehaviour
{

    public Button Button;

    private Vector3 _originalScale;
    private Button _button;

    // Use this for initialization
    void Start()
    {
        // An assigned Button takes priority; otherwise the Button on this same GameObject is used,
        // which may also be absent.
        if (Button != null)
        {
            _button = Button;
        }
        else
        {
            _button = GetComponent<Button>();
        }

        // Captured once at Start, so Release always returns to this scale and not to any scale set
        // later.
        _originalScale = gameObject.transform.localScale;

    }

    public void Pressed()
    {
        if (_button == null)
        {
            return;
        }

        if (!_button.interactable)
        {
            return;
        }

        if (_button.interactable)
        {
            Vector3 scale = gameObject.transform.localScale;
            // Each press multiplies the current scale, so two presses without a release leave
            // 0.9025 of the original.
            scale *= 0.95f;
            gameObject.transform.localScale = scale;
        }
    }

    public void Release()
    {
        if (_button == null)
        {
            return;
        }

        if (!_button.interactable)
        {
            return;
        }

        if (_button.interactable)
        {
            gameObject.transform.localScale = _originalScale;
        }
    }

}
