/*
 * Keeps four shop "new item" flags and persists them as one JSON string in local storage under a
 * single key. Init clears three flags and then LoadData overwrites the fields with whatever the
 * stored JSON holds. Each Flag method sets its flag and saves at once. Each Deflag method saves
 * only when the flag was actually set, so clearing an already clear flag writes nothing.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemsNotif {
    private const string ShopNotifCode = "mr_bs_shop_notif";

    public bool HasNewEquip;
    public bool HasNewRecipe;
    public bool HasNewIngredient;
    public bool HasNewMap;

    public void Init() {
        HasNewEquip = false;
        HasNewRecipe = false;
        HasNewIngredient = false;

        LoadData();
    }

    private void LoadData() {
        // The current state's JSON goes along with the key, and FromJsonOverwrite changes only the
        // fields present in the returned JSON.
        string data = (string) LocalStorageRepository.GetString(ShopNotifCode, JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(data, this);
    }

    public void FlagNewEquip() {
        HasNewEquip = true;
        Save();
    }

    public void FlagNewRecipe() {
        HasNewRecipe = true;
        Save();
    }

    public void FlagNewIngredient() {
        HasNewIngredient = true;
        Save();
    }

    public void FlagNewMap() {
        HasNewMap = true;
        Save();
    }

    public void DeflagNewEquip() {
        if (HasNewEquip) {
            HasNewEquip = false;
            Save();
        }
    }

    public void DeflagNewRecipe() {
        if (HasNewRecipe) {
            HasNewRecipe = false;
            Save();
        }
    }

    public void DeflagNewIngredient() {
        if (HasNewIngredient) {
            HasNewIngredient = false;
            Save();
        }
    }

    public void DeflagNewMap() {
        if(HasNewMap) {
            HasNewMap = false;
            Save();
        }
    }

    /// <summary>
    /// JsonUtility serializes the public bool fields, not the constant, so the stored object holds
    /// exactly the four flags.
    /// </summary>
    void Save() {
        string json = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString(ShopNotifCode, json);
    }
}
