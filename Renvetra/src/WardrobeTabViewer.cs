using UnityEngine;

/// <summary>
/// One wardrobe tab: a row per costume (or per fairy skin when IsFairy), Items indexed by id.
/// </summary>
public class WardrobeTabViewer : MonoBehaviour
{
    public bool IsFairy;
    /// <summary>
    /// Portraits by id. Costume portraits sit one above the costume id, as in the offers.
    /// </summary>
    public MonsterBookRepo CostumeIcon;
    public GameObject ItemParent;
    public WardrobeItem[] Items;

    public void InitData(int count)
    {
        Items = new WardrobeItem[count];
        for (int id = 0; id < count; id++)
        {
            GameObject obj = Instantiate(Resources.Load("Tavern/Wardrobe Item", typeof(GameObject))) as GameObject;
            obj.transform.SetParent(ItemParent.transform, false);
            obj.name = "Item " + id;
            Items[id] = obj.GetComponent<WardrobeItem>();
            Items[id].SetItem(this, id, CostumeIcon.GetAvatar(IsFairy ? id : id + 1));
        }
    }

    public void RefreshView()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].CheckAvailability();
        }
    }

    public bool IsOwned(int id)
    {
        if (IsFairy)
            return PlayerDataController.Instance.Skin.HasSkin(id);
        return PlayerDataController.Instance.Tailor.HasTailor(id);
    }

    public bool IsEquipped(int id)
    {
        if (IsFairy)
            return PlayerDataController.Instance.Skin.EquippedSkin == id;
        return PlayerDataController.Instance.Tailor.EquippedArmor == id;
    }

    public void Equip(int id)
    {
        // Locked ids are refused by the player's costume and skin lists themselves.
        if (IsFairy)
            PlayerDataController.Instance.Skin.ChangeSkin(id);
        else
            PlayerDataController.Instance.Tailor.ChangeArmor(id);
        RefreshView();
    }
}
