using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Renvetra.Localize;
using System.Globalization;

/// <summary>
/// Sale event data kept as JSON in local storage. EndPeriod travels through _endPeriodString
/// because JsonUtility does not write DateTime.
/// </summary>
[System.Serializable]
public class EventSale
{

    /// Event Name
    public string EventName;
    /// <summary>End of current event</summary>
    public System.DateTime EndPeriod;
    /// <summary>
    /// Offer list of current event
    /// </summary>
    public List<SpecialOfferMax> OfferItemList;

    // ------------------------------------- Private -----------------------------------------
    // DateTime cannot be serialized to JSON, hence, we need these variables to hard-code it
    [SerializeField]
    protected string _endPeriodString;

    /// <summary>
    /// Key to ensure sale event cannot be bought twice (done to ensure that it cannot be hacked)
    /// </summary>
    [SerializeField, HideInInspector]
    protected string _alreadyBoughtKey;

    /// <summary>
    /// Key to ensure sale event cannot be seen twice (done to ensure that it cannot be hacked)
    /// </summary>
    [SerializeField, HideInInspector]
    protected string _alreadySeenkey;

    // We save all updated EventSale data to a defined key, to ensure that all changes are not overwritten by old data
    // We don't save using this key directly, but we first save the _saveKey to "mr_event_sale" and
    // the _saveKey will be the key to get all the EventSale data instead, hence a "pointer"
    [SerializeField, HideInInspector]
    protected string _saveKey;

    /// <summary>
    /// Sets up empty keys and an empty offer list so a fresh instance can go through ToString and
    /// the bool operator without null checks.
    /// </summary>
    public EventSale()
    {
        OfferItemList = new List<SpecialOfferMax>();

        _alreadyBoughtKey = string.Empty;
        _alreadySeenkey = string.Empty;
        _saveKey = string.Empty;

        if (!string.IsNullOrEmpty(_endPeriodString))
        {
            EndPeriod = System.Convert.ToDateTime(_endPeriodString, CultureInfo.InvariantCulture);
        }

        else
        {
            EndPeriod = new System.DateTime(2017, 11, 7);
        }


    }

    /// <summary>
    /// Instantiate EventSale and fill it with data
    /// </summary>
    /// <param name="period"></param>
    /// <param name="offerList"></param>
    public EventSale(System.DateTime period, List<SpecialOfferMax> offerList, string name = "")
    {
        EventName = name;
        EndPeriod = period;
        OfferItemList = offerList;
        // Only this constructor and FromJson set HasInitialized. The parameterless constructor
        // leaves it false.
        HasInitialized = true;
    }

    /// <summary>
    /// If EventSale has been initialized, i.e. EventSale can be used or not
    /// </summary>
    public bool HasInitialized { get; private set; }

    /// <summary>
    /// Key to ensure sale event cannot be bought twice (done to ensure that it cannot be hacked)
    /// </summary>
    public string AlreadyBoughtKey { get { return _alreadyBoughtKey; } }

    /// <summary>
    /// Key to ensure sale event cannot be seen twice (done to ensure that it cannot be hacked)
    /// </summary>
    public string AlreadySeenKey { get { return _alreadySeenkey; } }

    /// <summary>
    /// Fill the object from a JSON
    /// </summary>
    /// <param name="json"></param>
    public void FromJson(string json)
    {
        // Overwrites the serialized fields in place, including _saveKey, the bought and seen keys,
        // and _endPeriodString. EndPeriod is rebuilt from that string just below.
        JsonUtility.FromJsonOverwrite(json, this);
        EndPeriod = System.Convert.ToDateTime(_endPeriodString, CultureInfo.InvariantCulture);
        HasInitialized = true;
        // Every successful parse is written straight back, so loading also rewrites storage under
        // the loaded _saveKey.
        Save();
    }

    /// <summary>
    /// JsonUtility.ToJson() cannot serialize DateTime, hence we need to convert to string first and then
    /// convert the object to JSON
    /// </summary>
    /// <returns></returns>
    public string ToJson()
    {
        // Only the date is kept, in the invariant culture that Convert.ToDateTime reads it back
        // with, whatever the device's culture settings.
        _endPeriodString = EndPeriod.ToString("d", CultureInfo.InvariantCulture);
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Save event sale data to PlayerPrefs and local database
    /// </summary>
    public void Save()
    {

        _endPeriodString = EndPeriod.ToString("d", CultureInfo.InvariantCulture);

        string json = ToJson();
        // The pointer is written first. "mr_event_sale" holds only the key, and the JSON itself is
        // stored under that key.
        LocalStorageRepository.SetString("mr_event_sale", _saveKey);
        LocalStorageRepository.SetString(_saveKey, json);
    }

    /// <summary>
    /// Load event sale data from PlayerPrefs and local database
    /// </summary>
    /// <returns></returns>
    public bool Load()
    {
        string loadKey = _saveKey;

        // The pointer is read only when no _saveKey is set yet. Otherwise the set one is read.
        if (string.IsNullOrEmpty(_saveKey))
        {
            loadKey = LocalStorageRepository.GetString("mr_event_sale", string.Empty);
        }


        string eventData = LocalStorageRepository.GetString(loadKey, string.Empty);


        if (!string.IsNullOrEmpty(eventData))
        {
            // FromJson replaces _saveKey with the stored one. The comparison below then tells
            // whether the pointer and the stored data agree.
            FromJson(eventData);

            if (string.IsNullOrEmpty(_endPeriodString))
            {
                _endPeriodString = "11/12/2017";
            }

            EndPeriod = System.Convert.ToDateTime(_endPeriodString, CultureInfo.InvariantCulture);

            return (loadKey == _saveKey);
        }

        // Returns false when nothing is stored under loadKey. The instance is left untouched in
        // that case.
        return false;
    }

    /// <summary>
    /// Generate EndPeriod object from a string
    /// </summary>
    /// <param name="date"></param>
    public void GenerateEndPeriod(string date = "")
    {
        // With no argument, this reparses the serialized string. An empty or unparsable string
        // makes Convert.ToDateTime throw.
        if (string.IsNullOrEmpty(date))
        {
            date = _endPeriodString;
        }

        EndPeriod = System.Convert.ToDateTime(date, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Booleanized EventSale. Returns true if the object is not null, EndPeriod > current timeline and it has offers
    /// </summary>
    /// <param name="sale"></param>
    /// <returns></returns>
    public static implicit operator bool(EventSale sale)
    {
        if (sale == null)
        {
            return false;
        }

        // Compared with local time, so an event ends at local midnight of its stored date.
        bool isActive = sale.EndPeriod > System.DateTime.Now;
        bool hasData = sale.OfferItemList.Count > 0;

        return isActive && hasData;
    }


    public override string ToString()
    {
        string value = string.Empty;
        var date = EndPeriod.ToShortDateString();

        value += "Event name: " + EventName + "\n";
        value += "End of period: " + date + "\n";

        // A single offer is printed inline. Several offers are printed as a bulleted list, and no
        // offers add no line.
        if (OfferItemList.Count > 1)
        {
            value += "Offer Item:\n";

            for (int i = 0; i < OfferItemList.Count; i++)
            {
                value += "\n";
                value += " - " + OfferItemList[i].ToString() + "\n";
            }
        }

        else if (OfferItemList.Count == 1)
        {
            value += "Offer Item: " + OfferItemList[0] + "\n";
        }

        return value;
    }
}
