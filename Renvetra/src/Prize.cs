/*
 * Serializable data for leaderboard prizes. Prize is one rank-range reward in the server's list,
 * and PrizeListData wraps that list with an error code. PrizeReply receives the prize reply as
 * plain fields and copies them into PrizeData, which LBData keeps and merges.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class Prize
{
    #region Data Member
    /// <summary>
    /// Each entry gives the rank range that earns the reward.
    /// </summary>
    public int MinRank;
    public int MaxRank;
    public string PrizeType;
    public int Amount;

    #endregion
}

[Serializable]
public class PrizeData
{
    #region DataMember

    public ObscuredString Period;
    public ObscuredInt TotalGem;
    public ObscuredInt TotalCoin;
    public ObscuredInt LastRank;
    public ObscuredInt IsPlaying;
    /// <summary>
    /// JSON text of an EventLastReward, parsed by LBPrizeConn.
    /// </summary>
    public ObscuredString LastWin;
    public ObscuredString UserName;
    public ObscuredInt LastScore;
    public ObscuredInt error_code;
    /// <summary>
    /// Not in the server reply, so ToPrizeData leaves it false; LBData.AddPrize sets it on a merge.
    /// </summary>
    public ObscuredBool IsPrizeAvailable = false;

    #endregion

    #region Public

    public override string ToString()
    {
        // Fields are joined by a space and a newline, ending with LastWin.
        return error_code + " \n" + Period + " \n" + TotalGem + " \n" + TotalCoin + " \n" + LastRank + " \n" + LastWin;
    }

    #endregion
}

/// <summary>
/// The prize server's reply as plain fields, which JsonUtility can fill; copied into PrizeData.
/// </summary>
[Serializable]
public class PrizeReply
{
    public string Period;
    public int TotalGem;
    public int TotalCoin;
    public int LastRank;
    public int IsPlaying;
    public string LastWin;
    public string UserName;
    public int LastScore;
    public int error_code;

    public PrizeData ToPrizeData()
    {
        // Every reply field is copied except IsPrizeAvailable.
        return new PrizeData {
            Period = Period, TotalGem = TotalGem, TotalCoin = TotalCoin, LastRank = LastRank, IsPlaying = IsPlaying,
            LastWin = LastWin, UserName = UserName, LastScore = LastScore, error_code = error_code
        };
    }
}

[Serializable]
public class PrizeListData
{
    #region Data Member

    public int error_code;
    public Prize[] PrizeList;

    #endregion
}
