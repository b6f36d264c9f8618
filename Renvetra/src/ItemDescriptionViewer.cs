using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;

/// <summary>
/// A book entry's picture, name and description; prefix "ING" or "MON" picks the string keys, e.g.
/// ING_NAME_4 and ING_DESC_4.
/// </summary>
public class ItemDescriptionViewer : MonoBehaviour
{
    public Image ItemImage;
    public LocalizeLabel ItemName;
    public LocalizeLabel ItemDescription;

    public void SetDescription(Sprite image, string prefix, string id)
    {
        ItemImage.sprite = image;
        ItemName.SetKey(prefix + "_NAME_" + id);
        ItemDescription.SetKey(prefix + "_DESC_" + id);
    }
}
