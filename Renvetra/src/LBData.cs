/*
 * Stores a pending leaderboard prize and the last reward in local storage as JSON, under a key
 * given to Init. Init must run first, because it sets the key that Load and Save use. AddPrize
 * merges a new prize into the stored one and saves. ClaimGift credits coins and gems, then clears
 * both. HavePrize is true only while both a prize and a last reward are held.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class EventLastReward
{
    #region Data Member
    public string RewardType;
    public int Amount;
    #endregion

    #region Public

    public override string ToString()
    {
        return RewardType + " \n" + Amount;
    }

    #endregion
}

public class LBData
{
    #region DataMember
    public PrizeData Prize;

    public EventLastReward LastReward;

    /// <summary>
    /// Set by Init; every Load and Save uses this key.
    /// </summary>
    private string _saveName;
    #endregion

    #region Public 
    public void Init(string saveName)
    {
        _saveName = saveName;
        Load();
    }

    private void Load()
    {
        string loadJson = LocalStorageRepository.GetString(_saveName, JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(loadJson, this);
        // No reward is written as an empty one, which reads back as no reward.
        if (LastReward != null && string.IsNullOrEmpty(LastReward.RewardType)) LastReward = null;
    }

    private void Save()
    {
        string saveJson = JsonUtility.ToJson(this);

        LocalStorageRepository.SetString(_saveName, saveJson);
    }

    /// <summary>
    /// Coin and gem totals add up, and the other copied fields are replaced. For example, a stored
    /// 10 coins plus a new 5 gives 15. LastWin and error_code keep their stored values.
    /// IsPrizeAvailable becomes true only on a merge. A first prize is stored as given.
    /// </summary>
    public void AddPrize(PrizeData prize, EventLastReward lastReward)
    {
        LastReward = lastReward;
        if (Prize != null)
        {
            Prize.Period = prize.Period;
            Prize.TotalGem += prize.TotalGem;
            Prize.TotalCoin += prize.TotalCoin;
            Prize.LastRank = prize.LastRank;
            Prize.IsPlaying = prize.IsPlaying;
            Prize.UserName = prize.UserName;
            Prize.LastScore = prize.LastScore;
            Prize.IsPrizeAvailable = true;

        }
        else
        {
            Prize = prize;
        }

        Save();
    }

    /// <summary>
    /// Does nothing without a prize. The prize is cleared and saved after crediting, so one prize
    /// pays out once.
    /// </summary>
    public void ClaimGift()
    {
        if (Prize == null) return;
        LastReward = null;
        PlayerDataController.Instance.PlayerData.AddMoney(Prize.TotalCoin);
        PlayerDataController.Instance.PlayerData.AddPremiumMoney(Prize.TotalGem);
        Prize = null;
        Save();
    }

    public bool HavePrize()
    {
        return LastReward != null && Prize != null;
    }
    #endregion
}
