/*
 * Shows one comic page's panels on request: Animate activates the panel at the given index and
 * starts its animation, ignoring indexes past the last panel.
 */
using UnityEngine;

public class ComicPage : MonoBehaviour
{
    public GameObject Page;
    public ComicPanel[] Panels;

    public void Animate(int index)
    {
        if(index >= Panels.Length)
        {
            return;
        }

        Panels[index].Panel.SetActive(true);
        Panels[index].StartAnimate();

    }
}
