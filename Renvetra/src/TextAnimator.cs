/*
 * Types a UI Text word by word, one character every TextSpeed seconds, and raises OnTextFinished
 * at the end. A call made while typing is running stops it and raises OnTextFinished at once
 * instead of starting new text. One shared instance is kept, and it is created on demand if none
 * exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TextAnimator : MonoBehaviour
{
    private static TextAnimator _instance;
    public static TextAnimator Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("Text Animator class not initiated");
                _instance = new GameObject("Text Animator").AddComponent<TextAnimator>();
            }

            return _instance;
        }
    }

    public float TextSpeed = 0.1f;
    public UnityAction OnTextFinished = new UnityAction(() =>
    {

    });

    private Coroutine _animationCoroutine;
    private string[] _textList;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;

        }
        else
        {
            Debug.Log("Instance already set, destroying object");
            // Destroy(this) removes only the duplicate component and leaves its GameObject in
            // place.
            Destroy(this);
        }

        
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void AnimateText(Text text)
    {
        if(_animationCoroutine != null)
        {
            StopCoroutine(_animationCoroutine);
            _animationCoroutine = null;
            OnTextFinished.Invoke();
            return;
        }
        // The words are kept in a field, so only one animation can run at a time, which the
        // running check above enforces.
        _textList = text.text.Split(' ');
        text.text = string.Empty;
        _animationCoroutine = StartCoroutine(StartAnimation(text));
    }

    private IEnumerator StartAnimation(Text text)
    {
        TextGenerator tgen = new TextGenerator();
        int line = 1;
        string tempText = string.Empty;
        for (int i = 0; i < _textList.Length; i++)
        {
            tempText += _textList[i] + " ";
            // Measuring the text typed so far plus the next word with the Text's own settings
            // shows whether that word will wrap. In that case a newline is inserted before typing
            // it, so the word does not jump lines halfway.
            tgen.Populate(tempText, text.GetGenerationSettings(text.rectTransform.rect.size));
            if (tgen.lineCount > line)
            {
                line++;
                text.text += "\n";
            }
            for (int j = 0; j < _textList[i].Length; j++)
            {
                text.text += _textList[i][j];

                // With TextSpeed 0.1, the word "Hi" takes 0.2 seconds, plus 0.1 for the trailing
                // space.
                yield return new WaitForSeconds(TextSpeed);
            }
            text.text += " ";
            yield return new WaitForSeconds(TextSpeed);
        }

        _animationCoroutine = null;
        OnTextFinished.Invoke();
    }
}
