/*
 * One cell in an item book: a click hides its new marker, then reports the cell's Id through
 * OnClicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renvetra.Localize;

public class BookItemViewer : MonoBehaviour
{
    public Image ItemIcon;
    public LocalizeLabel ItemName;
    public GameObject Lock;
    public GameObject NewIcon;

	public int Id = -1;
    public int Index = 0;

    /// <summary>
    /// Starts as an empty handler, so it can be invoked without a null check.
    /// </summary>
    public UnityAction<int> OnClicked = (int id) => { };

    public void ClickDictionaryItem()
    {
		if (NewIcon.activeSelf)
		{
	        NewIcon.SetActive(false);
		}
        OnClicked(Id);
    }
}
