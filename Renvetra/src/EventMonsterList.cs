/*
 * Loads event monster definitions from a FlatBuffers table, taken from a given buffer or from the
 * bundled Data/eventmonsters resource, and copies each entry into an EventMonster keyed by its Id.
 * The copied fields are held as anti-cheat obscured types rather than plain values.
 */
using UnityEngine;
using System.Collections.Generic;
using GameData.EventMonsterRepo;
using Google.FlatBuffers;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// One event monster's data; HitCount is the raw threshold rounded up to a whole hit.
/// </summary>
[System.Serializable]
public class EventMonster
{
    public ObscuredInt Id,
                    MonsterId;

    public ObscuredBool IsRare;

    public ObscuredFloat Chance;

    public ObscuredInt Point,
                    HitCount,
                    Hit75,
                    Hit50,
                    Hit25;
}

public class EventMonsterList
{
    public Dictionary<int, EventMonster> EventMonsters;

    public GameData.EventMonsterRepo.EventMonstersList rawList;

    public EventMonsterList(ByteBuffer bufferData)
    {
        // A null buffer falls back to the bundled resource, the same path the parameterless
        // constructor takes.
        if (bufferData != null)
            rawList = GameData.EventMonsterRepo.EventMonstersList.GetRootAsEventMonstersList(bufferData);
        else
        {

            TextAsset eventMonstersRaw = Resources.Load("Data/eventmonsters") as TextAsset;
            ByteBuffer bb = new ByteBuffer(eventMonstersRaw.bytes);

            rawList = GameData.EventMonsterRepo.EventMonstersList.GetRootAsEventMonstersList(bb);
        }

        Init();
    }

    public EventMonsterList()
    {
        TextAsset eventMonstersRaw = Resources.Load("Data/eventmonsters") as TextAsset;
        ByteBuffer bb = new ByteBuffer(eventMonstersRaw.bytes);

        rawList = GameData.EventMonsterRepo.EventMonstersList.GetRootAsEventMonstersList(bb);

        Init();
    }
    public void Init()
    {

        // Rebuilt on each call, so calling Init again discards earlier entries.
        EventMonsters = new Dictionary<int, EventMonster>();

        for (int i = 0; i < rawList.EventMonstersLength; i++)
        {
            GameData.EventMonsterRepo.EventMonster item = rawList.EventMonsters(i).Value;

            EventMonster eventMonster = new EventMonster();
            
            eventMonster.Id = item.Id;
            eventMonster.MonsterId = item.MonsterId;
            eventMonster.IsRare = item.IsRare == 1;
            eventMonster.Chance =item.Chance;
            eventMonster.Point =item.Point;
            // Rounded up: a threshold of 4.2 becomes 5.
            eventMonster.HitCount = Mathf.CeilToInt(item.ThresholdHit);
            eventMonster.Hit75 = item.Hit75;
            eventMonster.Hit50=item.Hit50;
            eventMonster.Hit25 = item.Hit25;

            // Add throws on a duplicate Id, which stops the load.
            EventMonsters.Add(eventMonster.Id, eventMonster);
        }
    }
}
