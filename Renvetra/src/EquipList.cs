/*
 * Builds an in-memory table of equipment, keyed by id, from a FlatBuffers-encoded equips list.
 * Either constructor gets the root list, from a supplied buffer or from the bundled Resources
 * asset when none is given, and then calls InitEquipList. InitEquipList copies each raw record
 * into an Equip, including its per-level attack, defense and price arrays.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameData.EquipRepo;
using System.Collections.Generic;
using UnityEngine;

public class EquipList
{
    /// <summary>
    /// Filled by InitEquipList, which replaces it with a new dictionary on each call.
    /// </summary>
    public Dictionary<int, Equip> Equips;
    /// <summary>
    /// InitEquipList reads from this root accessor, so it must be assigned before that call.
    /// </summary>
    private EquipsList rawList;

    public EquipList(Google.FlatBuffers.ByteBuffer bufferData)
    {
        if (bufferData != null)
        {
            Debug.Log("Equip Data is null");
            rawList = EquipsList.GetRootAsEquipsList(bufferData);
        }
        else
        {
            // Used when the caller passes null: the bytes of the Resources asset at Data/equips
            // are wrapped and parsed instead.
            TextAsset equipsRaw = Resources.Load("Data/equips") as TextAsset;
            Google.FlatBuffers.ByteBuffer buf = new Google.FlatBuffers.ByteBuffer(equipsRaw.bytes);
            rawList = EquipsList.GetRootAsEquipsList(buf);
        }

        InitEquipList();
    }

    public EquipList()
    {
        TextAsset equipsRaw = Resources.Load("Data/equips") as TextAsset;
        Google.FlatBuffers.ByteBuffer buf = new Google.FlatBuffers.ByteBuffer(equipsRaw.bytes);
        rawList = EquipsList.GetRootAsEquipsList(buf);

        InitEquipList();
    }

    public void InitEquipList()
    {
        Equips = new Dictionary<int, Equip>();

        // One Equip is created per entry in the raw vector, so an empty list yields an empty
        // dictionary.
        for (int i = 0; i < rawList.EquipsLength; i++)
        {
            var raw = rawList.Equips(i).Value;
            var equip = new Equip();

            equip.Id = raw.Id;
            equip.Name = raw.Name;
            equip.Type = (ObscuredInt)raw.Type;
            equip.HP = raw.Hp;
            equip.Description = raw.Description;
            equip.DamagePoint = raw.Damage;
            equip.UnlockLevel = raw.UnlockLevel;
            equip.AdditionalMeat = raw.AddMeat;
            equip.BaseChestChance = raw.BaseChestChance;
            equip.Defense = raw.Defense;
            // Each array is sized from its raw vector length, so an equip whose vector is empty
            // gets a zero-length array rather than null.
            equip.AtkIncrement = new ObscuredInt[raw.AtkIncrementLength];
            for (int j = 0; j < equip.AtkIncrement.Length; j++)
            {
                equip.AtkIncrement[j] = raw.AtkIncrement(j);
            }
            equip.DefIncrement = new ObscuredFloat[raw.DefIncrementLength];
            for (int j = 0; j < equip.DefIncrement.Length; j++)
            {
                equip.DefIncrement[j] = raw.DefIncrement(j);
            }
            equip.BuyPrice = new ObscuredInt[raw.BuyPriceLength];
            for (int j = 0; j < equip.BuyPrice.Length; j++)
            {
                equip.BuyPrice[j] = raw.BuyPrice(j);
            }

            // Dictionary.Add throws on a repeated key, so every Id in the data must be unique.
            Equips.Add(equip.Id, equip);
        }
    }
}
