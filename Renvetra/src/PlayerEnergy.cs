/*
 * Tracks a player's energy, capped at 5 and regained one point per 300 seconds, plus a stock of
 * elixirs, and saves both as JSON in local storage. LastUsed anchors the regeneration timeline.
 * RecoverEnergy turns time elapsed since it into whole points and moves it forward by the time
 * those points took. Both timer queries recover first and then count from it. Listeners are told
 * through OnEnergyUsed and OnEnergyAdded.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;
using System.Globalization;

public class PlayerEnergy
{
    public ObscuredInt Energy;
    public ObscuredString LastUsed;
    public ObscuredString LastEnergyAdded;
    public ObscuredInt Elixir;

    private ObscuredInt _maxEnergy = 5;
    private ObscuredFloat _recoveryTime = 300f;
    
    public UnityAction OnEnergyUsed = () => { };
    public UnityAction OnEnergyAdded = () => { };

    private bool _isLoaded;
    public bool IsLoaded => _isLoaded;

    public void Init()
    {
        // These defaults survive only when nothing is stored, because Load falls back to the
        // current object's JSON, so a new player starts full.
        Energy = _maxEnergy;
        LastUsed = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        LastEnergyAdded = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        Load();
    }

    private void Load()
    {
        var playerEnergyData = (string)LocalStorageRepository.GetString("mr_player_energy", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(playerEnergyData, this);
        // Credits energy regained while the game was closed; the result is not saved here.
        RecoverEnergy();
        _isLoaded = true;
    }

    public float GetNearestRecovery()
    {
        RecoverEnergy();
        if (Energy >= _maxEnergy) return -1f;
        var time = Convert.ToDateTime(LastUsed, CultureInfo.InvariantCulture);
        var maxCurrent = _maxEnergy - Energy;
        var maxTimer = maxCurrent * _recoveryTime;
        var timer = DateTime.UtcNow - time;
        var timerEnergyAdded = Convert.ToDateTime(LastEnergyAdded, CultureInfo.InvariantCulture);
        var timerEnergy = new TimeSpan();
        if (timerEnergyAdded > DateTime.UtcNow)
        {
            timerEnergy = timerEnergyAdded - DateTime.UtcNow;
        }
        // With energy 3 a full refill takes 600 seconds; 100 seconds after LastUsed this gives 500
        // % 300 = 200 seconds to the next point. Any gap by which LastEnergyAdded lies ahead of
        // now is added on top.
        var nearestNext = (maxTimer - timer.TotalSeconds) % _recoveryTime + timerEnergy.TotalSeconds;
        return (float)nearestNext;
    }

    public void UseEnergy()
    {
        if (Energy == 0) return;
        // The timeline starts only when spending from full; spending again below full keeps the
        // running timer.
        if (Energy == _maxEnergy)
            LastUsed = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        Energy--;
        OnEnergyUsed();
        Save();
    }

    public void MaxEnergy()
    {
        if (Energy == _maxEnergy) return;
        Energy = _maxEnergy;
        OnEnergyAdded();
        Save();
    }

    public void AddEnergy()
    {
        if (Energy == _maxEnergy) return;
        Energy++;
        OnEnergyAdded();
        Save();
    }

    public void RecoverEnergy()
    {
        if (Energy == _maxEnergy) return;
        var time = Convert.ToDateTime(LastUsed, CultureInfo.InvariantCulture);
        // Returns without change when now is earlier than either stored time.
        if (DateTime.UtcNow < time) return;

        var timeEnergyAdded = Convert.ToDateTime(LastEnergyAdded, CultureInfo.InvariantCulture);
        if (DateTime.UtcNow < timeEnergyAdded) return;
        var timer = DateTime.UtcNow - time;
        if (timer.TotalSeconds > _recoveryTime)
        {
            // hitung jumlah yang bisa ditambahkan
            var added = (int)(timer.TotalSeconds / _recoveryTime);
            // Clips the gain at the cap: energy 4 with 1000 seconds elapsed would add 3, cut to 1.
            if (Energy + added > _maxEnergy)
            {
                added -= Energy + added - _maxEnergy;
            }

            Energy += added;
            // Advancing by only the credited points keeps partial progress. From energy 2, 720
            // seconds adds 2 points and moves LastUsed 600 seconds later, leaving 120 seconds
            // toward the next point.
            time = time.AddSeconds(added * _recoveryTime);
            LastUsed = time.ToString(CultureInfo.InvariantCulture);
            LastEnergyAdded = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
            OnEnergyAdded();
        }
    }

    public void Save()
    {
        var playerEnergyData = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_player_energy", playerEnergyData);
    }

    public void AddElixir(int qty)
    {
        Elixir += qty;
        Save();
    }

    public void UseElixir()
    {
        if (Elixir > 0)
        {
            Elixir--;
            // The elixir is spent even at full energy, where AddEnergy changes nothing.
            AddEnergy();
            Save();
        }
    }

    public float GetTotalTime()
    {
        RecoverEnergy();
        if (Energy >= _maxEnergy) return -1f;
        var time = Convert.ToDateTime(LastUsed, CultureInfo.InvariantCulture);
        var maxCurrent = _maxEnergy - Energy;
        var maxTimer = maxCurrent * _recoveryTime;
        var timeEnergyAdded = Convert.ToDateTime(LastEnergyAdded, CultureInfo.InvariantCulture);
        var timerEnergy = new TimeSpan();
        if (timeEnergyAdded > DateTime.UtcNow)
        {
            timerEnergy = timeEnergyAdded - DateTime.UtcNow;
        }

        var timer = DateTime.UtcNow - time;
        // Seconds until full, with the same inputs as GetNearestRecovery but no modulo, e.g. 600 -
        // 100 = 500.
        var timerTotal = maxTimer - timer.TotalSeconds + timerEnergy.TotalSeconds;

        return (float)timerTotal;
    }

    public bool IsNotMax()
    {
        if (Energy < _maxEnergy)
            return true;

        return false;
    }
}
