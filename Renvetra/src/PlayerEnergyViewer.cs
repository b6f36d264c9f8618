/*
 * Shows the player's energy count and a mm:ss countdown to the next recovery, all read from
 * PlayerDataController.Instance.PlayerEnergy. A single instance registers itself in Awake. Start
 * waits until the player data is loaded, then subscribes to the energy-used and energy-added
 * events and draws once. Update runs the countdown locally and, when it reaches zero, asks for a
 * recovery and re-reads the data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerEnergyViewer : MonoBehaviour
{
	private static PlayerEnergyViewer _instance;

	public Text EnergyText;
	public Text Timer;

	private int _energy;
	private float _countingTime;
	private bool _isCounting;
	private bool _isLoaded;
	private bool _isEventAssigned;

	public static PlayerEnergyViewer Instance
	{
		get
		{
			if (_instance == null)
			{
				Debug.Log("Player Energy Viewer is null");
			}

			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		else
		{
			Debug.Log("Instance already exist, destroying object");
			// Destroy(this) removes only this component, so the duplicate's GameObject stays in
			// the scene.
			Destroy(this);
		}
	}

    private void OnDestroy()
    {
        if (_instance == this)
        {
			_instance = null;
        }

		// Unsubscribes only when WaitPlayerData got as far as subscribing.
		if (_isEventAssigned && PlayerDataController.Instance != null)
		{
			PlayerDataController.Instance.PlayerEnergy.OnEnergyUsed -= UpdateData;
			PlayerDataController.Instance.PlayerEnergy.OnEnergyAdded -= UpdateData;
		}
	}

    void Start()
	{
		StartCoroutine(WaitPlayerData());
	}

	IEnumerator WaitPlayerData()
	{
		// WaitUntil checks this condition once per frame.
		yield return new WaitUntil(() =>
		{
			return PlayerDataController.Instance.IsLoaded;
		});

		PlayerDataController.Instance.PlayerEnergy.OnEnergyUsed += UpdateData;
		PlayerDataController.Instance.PlayerEnergy.OnEnergyAdded += UpdateData;
		_isEventAssigned = true;

		_isLoaded = true;
		UpdateData();
	}

	void Update()
	{
		if (_isCounting)
		{
			_countingTime -= Time.deltaTime;
			if (_countingTime <= 0)
			{
				_isCounting = false;

				PlayerDataController.Instance.PlayerEnergy.RecoverEnergy();
				// UpdateData restarts the countdown if a further recovery is pending, so the
				// SetTimer call below shows the new value.
				UpdateData();
			}

			SetTimer(_countingTime);
		}
	}

	private void OnApplicationPause(bool isPause)
	{
		if (!isPause && _isLoaded)
		{
			UpdateData();
		}
	}

	private void UpdateData()
	{
		_energy = (int)PlayerDataController.Instance.PlayerEnergy.Energy;
		_countingTime = PlayerDataController.Instance.PlayerEnergy.GetNearestRecovery();
		// A negative nearest recovery stops the countdown, and zero or more starts it.
		if(_countingTime >= 0)
		{
			_isCounting = true;
		}
		else
		{
			_isCounting = false;
		}

		SetEnergy();
		SetTimer(_countingTime);
	}

	public void SetEnergy()
	{
		EnergyText.text = _energy + "";
	}

	public void SetTimer(float time)
	{
		// At full energy there is no next recovery (-1), which shows as 00:00.
		if (time < 0) time = 0;
		string min;
		// Example: 125.7 s truncates to 125, which gives 2 min and 5 s, padded to "02:05"; 6000 s
		// gives "100:00".
		if (((int)time / 60).ToString().Length > 1)
		{
			min = "" + ((int)time / 60);
        }
		else
		{
			min = "0"+((int)time / 60);
		}

		string sec;
		if(((int)time % 60).ToString().Length>1)
		{
			sec = "" + ((int)time % 60);
		}
		else
		{
			sec = "0" + ((int)time % 60);
		}

		Timer.text = min + ":"+ sec;
    }

	public void Decrease()
	{
		PlayerDataController.Instance.PlayerEnergy.UseEnergy();
	}

	public void Add()
	{
		PlayerDataController.Instance.PlayerEnergy.AddEnergy();
    }
}
