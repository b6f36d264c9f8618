/*
 * Records which fairy skins a player owns and which one is equipped, saved as JSON in local
 * storage. It answers ownership and summed-effect queries by skin type through the fairy skin
 * catalog. Init sizes the ownership array to the catalog and lets stored data overwrite it. It
 * then grows the array again if the catalog has gained skins.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PlayerFairySkin
{
    /// <summary>
    /// -1 means no skin is equipped.
    /// </summary>
    public ObscuredInt EquippedSkin = -1;
    public ObscuredBool[] FairySkins;
    public Action<int> OnSkinChanged = a => { };

    public void Init()
    {
        FairySkins = new ObscuredBool[GameDataInitiator.Instance.GetMaxFairySkin()];
        for (var i = 0; i < FairySkins.Length; i++)
            FairySkins[i] = false;
        // A stored array replaces the freshly sized one and may be shorter, which is why
        // CheckNewSkins runs after it.
        Load();
        CheckNewSkins();
    }

    public void UnlockSkins(int id)
    {
        // id must be a valid index into FairySkins.
        FairySkins[id] = true;
        Save();
    }

    public void ChangeSkin(int id)
    {
        // -1 or an id past the array unequips. An id in range but not owned does nothing, with no
        // event and no save.
        if (id == -1 || id >= FairySkins.Length)
        {
            EquippedSkin = -1;
            OnSkinChanged(EquippedSkin);
            Save();
        }
        else if (FairySkins[id])
        {
            EquippedSkin = id;
            OnSkinChanged(id);
            Save();
        }
    }

    private void CheckNewSkins()
    {
        if (FairySkins.Length < GameDataInitiator.Instance.GetMaxFairySkin())
        {
            // brand new skin list
            var newFairySkins = new ObscuredBool[GameDataInitiator.Instance.GetMaxFairySkin()];
            // Owned flags keep their indexes and added slots are left at their default; a longer
            // stored array is not trimmed.
            FairySkins.CopyTo(newFairySkins, 0);
            FairySkins = newFairySkins;
        }
    }

    private void Save()
    {
        var data = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_player_skin", data);
    }

    private void Load()
    {
        var data = (string)LocalStorageRepository.GetString("mr_player_skin", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(data, this);
    }

    public bool HasSkin(int id)
    {
        // Ids past the array count as not owned.
        if (id >= FairySkins.Length) return false;
        return FairySkins[id];
    }

    public bool HasSkin(TailorList.TailorType type)
    {
        for (var i = 0; i < FairySkins.Length; i++)
            if (FairySkins[i])
            {
                var fairy = GameDataInitiator.Instance.FairySkinList.GetFairy(i);
                if (fairy.Type == type)
                {
                    return true;
                }
            }

        return false;
    }

    public float GetSkinEffect(TailorList.TailorType type)
    {
        var value = 0f;
        for (var i = 0; i < FairySkins.Length; i++)
        {
            if (FairySkins[i])
            {
                var fairy = GameDataInitiator.Instance.FairySkinList.GetFairy(i);
                if (fairy.Type == type)
                {
                    // Effects of every owned skin of the type add up: two with values 5 and 10
                    // give 15, and none gives 0.
                    value += fairy.Value;
                }
            }
        }

        return value;
    }

    public override string ToString()
    {
        var str = string.Empty;
        str += "Skin list:\n";
        // Lists every entry in the array, owned or not.
        for (var i = 0; i < FairySkins.Length; i++)
        {
            if (i != 0)
                str += "\n";
            var fairy = GameDataInitiator.Instance.FairySkinList.GetFairy(i);
            str += $"Skin index: {i}" + "-----------\n\n";
            str += $"{fairy.ToString()}" + "\n";
        }

        return str;
    }
}
