using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A wardrobe row: portrait, name and an equip button that is live only for an owned, unequipped
/// costume or skin.
/// </summary>
public class WardrobeItem : MonoBehaviour
{
    public Image Icon;
    public LocalizeLabel Name;
    public Button EquipButton;
    public LocalizeLabel EquipLabel;

    private WardrobeTabViewer _tab;
    private int _id;

    public void SetItem(WardrobeTabViewer tab, int id, Sprite icon)
    {
        _tab = tab;
        _id = id;
        Icon.sprite = icon;
        Name.SetKey((tab.IsFairy ? "FAIRY_NAME_" : "TAILOR_NAME_") + id);
        EquipButton.onClick.AddListener(() => OnEquipClicked(_id));
        CheckAvailability();
    }

    public void CheckAvailability()
    {
        bool isEquipped = _tab.IsEquipped(_id);
        EquipButton.interactable = _tab.IsOwned(_id) && !isEquipped;
        EquipLabel.SetKey(isEquipped ? "EQUIPPED" : "EQUIP");
    }

    public void OnEquipClicked(int id)
    {
        _tab.Equip(id);
    }
}
