/*
 * Builds a dictionary of FairySkin objects keyed by id from FlatBuffers data. Each constructor
 * first gets the root table. It reads from the given buffer, or from the Data/faery text asset in
 * Resources when there is no buffer or none is passed. Init then copies each raw entry into a
 * FairySkin with obscured fields. GetFairy looks a skin up by id, GetTailor returns a skin with a
 * given buff type, and both return null when nothing matches.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GameData.FairyRepo;
using Google.FlatBuffers;

public class FairySkinList {
    public Dictionary<int, FairySkin> Fairies;
    GameData.FairyRepo.FairySkinList rawList;

    public FairySkinList(ByteBuffer bufferData) {
        if (bufferData != null) {
            rawList = GameData.FairyRepo.FairySkinList.GetRootAsFairySkinList(bufferData);
        } else {
            UnityEngine.Debug.Log("Fairy Data is null");
            var rawData = UnityEngine.Resources.Load("Data/faery") as UnityEngine.TextAsset;
            ByteBuffer bb = new ByteBuffer(rawData.bytes);
            rawList = GameData.FairyRepo.FairySkinList.GetRootAsFairySkinList(bb);
        }
        
        Init();
    }

    public FairySkinList() {
        var rawData = UnityEngine.Resources.Load("Data/faery") as UnityEngine.TextAsset;
        ByteBuffer bb = new ByteBuffer(rawData.bytes);
        rawList = GameData.FairyRepo.FairySkinList.GetRootAsFairySkinList(bb);

        Init();
    }

    void Init() {
        Fairies = new Dictionary<int, FairySkin>();
        for (int i = 0; i < rawList.FairyLength; i++) {
            FairySkinItem item = rawList.Fairy(i).Value;
            FairySkin skin = new FairySkin() {
                Id = item.Id,
                Type = (TailorList.TailorType)item.BuffType,
                Value = (ObscuredFloat)item.Value,
                Price = (ObscuredInt)item.Price
            };

            // Dictionary.Add throws on a duplicate id, so every id in the data must be unique.
            Fairies.Add(skin.Id, skin);
        }
    }

    public FairySkin GetFairy(int id) {
        if (Fairies.ContainsKey(id)) return Fairies[id];
        return null;
    }

    public FairySkin GetTailor(TailorList.TailorType type) {
        // Dictionary enumeration order is not specified, so when several skins share a type, which
        // one is returned is not fixed.
        foreach (FairySkin skin in Fairies.Values) {
            if (skin.Type == type) return skin;
        }
        return null;
    }
}
