/*
 * Builds a table from level number to the experience needed to reach it. The table is read from a
 * FlatBuffers level list that comes from a supplied buffer or, when none is given, from the
 * bundled Data/levels resource.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Google.FlatBuffers;
using GameData.LevelRepo;
using UnityEngine;

public class LevelList
{
    public Dictionary<int, ObscuredInt> Levels;
    GameData.LevelRepo.LevelList rawList;

    public LevelList(ByteBuffer bufferData)
    {
        if (bufferData != null)
        {
            Debug.Log("Level Data is null");
            this.rawList = GameData.LevelRepo.LevelList.GetRootAsLevelList(bufferData);
        }
        else
        {
            TextAsset textAsset = Resources.Load("Data/levels") as TextAsset;
            ByteBuffer bb = new ByteBuffer(textAsset.bytes);
            this.rawList = GameData.LevelRepo.LevelList.GetRootAsLevelList(bb);
        }
        Init();
    }

    public LevelList()
    {
        TextAsset textAsset = Resources.Load("Data/levels") as TextAsset;
        ByteBuffer bb = new ByteBuffer(textAsset.bytes);
        this.rawList = GameData.LevelRepo.LevelList.GetRootAsLevelList(bb);
        Init();
    }

    public void Init()
    {
        Levels = new Dictionary<int, ObscuredInt>();
        for (int i = 0; i < rawList.LevelsLength; i++)
        {
            LevelItem rawItem = rawList.Levels(i).Value;
            // Dictionary.Add throws on a repeated level number, so each level may appear only once
            // in the data.
            Levels.Add(rawItem.Level, rawItem.Exp);
        }
    }
}
