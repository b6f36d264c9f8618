/*
 * Builds the intro comic in code: a ComicController, two hidden pages under the canvas with two
 * hidden Image panels each, all stored in the controller's arrays, and a Next button that calls
 * the controller's Next method by name.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The intro comic of the first run: two pages of two panels, and a screen-wide Next button.
    /// </summary>
    public static class ComicScene
    {
        public static void Build()
        {
            ComicController comic = Add<ComicController>("Comic");
            GameObject canvas = Object("Canvas");
            comic.Pages = new ComicPage[2];
            for (int p = 0; p < comic.Pages.Length; p++)
            {
                ComicPage page = Add<ComicPage>("Page " + (p + 1), canvas, false);
                // Each page and panel sets its own field to its own object, and each one goes into
                // its parent's array at its loop index, so Page 1 is Pages[0].
                page.Page = page.gameObject;
                page.Panels = new ComicPanel[2];
                for (int i = 0; i < page.Panels.Length; i++)
                {
                    ComicPanel panel = Add<ComicPanel>("Panel " + (i + 1), page.gameObject, false);
                    panel.Panel = panel.gameObject;
                    panel.Picture = panel.gameObject.AddComponent<Image>();
                    page.Panels[i] = panel;
                }
                comic.Pages[p] = page;
            }
            Button("Next", canvas, comic, "Next", "Next");
        }
    }
}
