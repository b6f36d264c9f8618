using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Owned costumes by tailor id and the one being worn, stored under "mr_player_tailor". Only the
/// worn costume gives its effect.
/// </summary>
public class PlayerTailor
{
    public ObscuredInt EquippedArmor = -1;
    public ObscuredBool[] ArmorList;
    public UnityAction<int> OnArmorChanged = a => { };

    public void Init()
    {
        // Sized from the game data first so a first run has one locked slot per costume; a saved
        // list replaces it in Load.
        ArmorList = new ObscuredBool[GetMaxTailor()];
        Load();
        // A list saved before new costumes were added is shorter; the new slots stay locked.
        if (ArmorList.Length < GetMaxTailor())
        {
            var newArmorList = new ObscuredBool[GetMaxTailor()];
            ArmorList.CopyTo(newArmorList, 0);
            ArmorList = newArmorList;
        }
    }

    public void UnlockArmor(int id)
    {
        ArmorList[id] = true;
        Save();
    }

    public void ChangeArmor(int id)
    {
        // -1 or an index past the list takes the costume off; a locked one is not worn.
        if (id == -1 || id >= ArmorList.Length)
        {
            EquippedArmor = -1;
        }
        else if (ArmorList[id])
        {
            EquippedArmor = id;
        }
        else
        {
            return;
        }
        OnArmorChanged(EquippedArmor);
        Save();
    }

    public bool HasTailor(int id)
    {
        if (id < 0 || id >= ArmorList.Length) return false;
        return ArmorList[id];
    }

    public float GetTailorEffect(TailorList.TailorType type)
    {
        if (!HasTailor(EquippedArmor)) return 0f;

        Tailor tailor = GameDataInitiator.Instance.TailorList.Tailors[EquippedArmor];
        return tailor.Type == type ? (float)tailor.Value : 0f;
    }

    private int GetMaxTailor()
    {
        // Largest id + 1, since the list is indexed by id.
        int max = 0;
        foreach (int id in GameDataInitiator.Instance.TailorList.Tailors.Keys)
        {
            if (id + 1 > max) max = id + 1;
        }
        return max;
    }

    private void Save()
    {
        var data = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_player_tailor", data);
    }

    private void Load()
    {
        var data = (string)LocalStorageRepository.GetString("mr_player_tailor", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(data, this);
    }
}
