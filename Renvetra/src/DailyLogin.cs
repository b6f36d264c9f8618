/*
 * Runs the daily login reward cycle and keeps its state in local storage. Day indexes into
 * LoginRepo.Instance.LoginItems, and -1 means no day has been claimed in the current cycle.
 * StartDay and LastLogin are dates written in the invariant short "d" format. Init loads the
 * stored state and must run before CheckLogin. CheckLogin restarts the cycle when it is finished
 * or has run out of time, then pays out at most one prize per calendar day and saves.
 * OnLoginChecked fires only when a prize was given.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Globalization;

public class DailyLogin
{
    #region Data Member

    public ObscuredString StartDay;
    public ObscuredString LastLogin;
    /// <summary>
    /// -1 means no day claimed yet; CheckLogin increments it before it is used as the prize index.
    /// </summary>
    public ObscuredInt Day = -1;

    #endregion


    #region Event

    public UnityAction OnLoginChecked = delegate { };

    #endregion

    #region Public

    public void Init()
    {
        Load();
        // An empty LastLogin is set to yesterday, so the next CheckLogin sees a gap of one day and
        // gives a prize.
        if (LastLogin == string.Empty)
        {
            LastLogin = DateTime.Now.AddDays(-1).ToString("d", CultureInfo.InvariantCulture);
        }
    }

    public void CheckLogin()
    {
        // A cycle whose last item has been reached starts over. For example, with 7 items, Day 6
        // becomes -1.
        if (Day >= LoginRepo.Instance.LoginItems.Length - 1)
        {
            Day = -1;
        }

        if (Day == -1)
        {
            StartDay = DateTime.Now.ToString("d", CultureInfo.InvariantCulture);
        }
        // Only the date part is compared, so the differences below count whole calendar days.
        DateTime start = Convert.ToDateTime(StartDay, CultureInfo.InvariantCulture);
        DateTime lastLogin = Convert.ToDateTime(LastLogin, CultureInfo.InvariantCulture);
        DateTime current = Convert.ToDateTime(DateTime.Now.ToShortDateString());


        TimeSpan diff = current - start;

        // A cycle older than the item count restarts even if days were skipped. For example, with
        // 7 items and StartDay 10 days ago, Day goes back to -1 and the next prize is the first
        // item.
        if (diff.TotalDays >= LoginRepo.Instance.LoginItems.Length)
        {
            Day = -1;
            StartDay = DateTime.Now.ToString("d", CultureInfo.InvariantCulture);
        }

        TimeSpan diffCurr = current - lastLogin;
        // A prize is given only when the last login is at least one day old. The resets above are
        // saved only on this path.
        if (diffCurr.TotalDays >= 1)
        {
            Day++;
            LastLogin = current.ToString("d", CultureInfo.InvariantCulture);
            GetPrize(Day);
            // The state is saved before the event fires, so a handler already sees the claimed day
            // as stored.
            Save();
            PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.Login, 1);
            OnLoginChecked.Invoke();
        }
        else
        {
            // No new day to claim, so the controller stops waiting.
            DailyLoginController.Instance.status = WaitingStatus.Disable;
        }
    }

    void GetPrize(int day)
    {
        // An index past the list falls back to the first item.
        if (day >= LoginRepo.Instance.LoginItems.Length)
        {
            day = 0;
        }


        if (LoginRepo.Instance.LoginItems[day].Type == LoginRepo.LoginBonusType.INGREDIENT)
        {
            PlayerDataController.Instance.Inventory.AddIngredient(
                LoginRepo.Instance.LoginItems[day].IngredientId, LoginRepo.Instance.LoginItems[day].Quantity);
        }
        else if (LoginRepo.Instance.LoginItems[day].Type == LoginRepo.LoginBonusType.GEM)
        {
            PlayerDataController.Instance.PlayerData.AddPremiumMoney(
                (int)LoginRepo.Instance.LoginItems[day].Quantity);
        }
        else if (LoginRepo.Instance.LoginItems[day].Type == LoginRepo.LoginBonusType.COIN)
        {
            PlayerDataController.Instance.PlayerData.AddMoney(
                (int)LoginRepo.Instance.LoginItems[day].Quantity);
        }
        else if (LoginRepo.Instance.LoginItems[day].Type == LoginRepo.LoginBonusType.ELIXIR)
        {
            PlayerDataController.Instance.PlayerEnergy.AddElixir(
                (int)LoginRepo.Instance.LoginItems[day].Quantity);
        }
    }

    public int GetDaysLeft()
    {
        DateTime start = Convert.ToDateTime(StartDay, CultureInfo.InvariantCulture);
        DateTime current = Convert.ToDateTime(DateTime.Now.ToShortDateString());

        TimeSpan diff = current - start;

        // The result is the item count minus whole days since StartDay. For example, 7 items with
        // a start 2 days ago gives 5. A negative result, or one above the count because StartDay
        // is in the future, gives the full count.
        int daysLeft = LoginRepo.Instance.LoginItems.Length - (int)diff.TotalDays;
        if (daysLeft > LoginRepo.Instance.LoginItems.Length || daysLeft < 0)
        {
            daysLeft = LoginRepo.Instance.LoginItems.Length;
        }
        return daysLeft;
    }

    #endregion

    #region Private 

    void Load()
    {
        // The current object's JSON is the default, so a missing key leaves the field values as
        // they are.
        string loadJson = LocalStorageRepository.GetString("mr_daily_login", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(loadJson, this);
    }

    public void Save()
    {
        string saveJson = JsonUtility.ToJson(this);

        LocalStorageRepository.SetString("mr_daily_login", saveJson);
    }

    #endregion
}
