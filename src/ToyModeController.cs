/*
 * Shows a toy model on the first tracked DataNode while toy mode is on. FoundTracker and
 * LostTracker keep a list of visible trackers. Each tracker change, toggle or cover event calls
 * UpdateToys, which picks the toy whose name matches the first tracker's modelPrefab, and Update
 * then moves the toy parent onto that tracker every frame. The on and off toggles are kept
 * opposite, and their state is passed on to DataNode.ToggleToyMode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToyModeController : MonoBehaviour
{
	public static ToyModeController instance;
	public MainController mainController;
	public GameObject toyModeToggleParent;
	public GameObject roarAttackButtons;
	public UIToggle toyModeOn;
	public UIToggle toyModeOff;
	public GameObject toyParent;
	public ToyModeActions[] toys;
	public ToyModeActions activeToy;
	public DataNode currentData;
	public bool toysActive;
	public Camera uiCam;

	public static bool toyModeActive = false;

	/// <summary>
	/// Order matters: index 0 is the tracker the toys follow, so the earliest found tracker that is
	/// still visible wins.
	/// </summary>
	List<DataNode> knownTrackers = new List<DataNode>();

	void Awake()
	{
		instance = this;

		foreach (ToyModeActions toy in toys) {
			toy.gameObject.SetActive (false);
		}

		roarAttackButtons.SetActive(false);
		toyParent.SetActive(false);
		toyModeOn.value = false;
		toyModeOff.value = true;
	}

	void Update()
	{
		if(toysActive && knownTrackers.Count > 0)
		{
			toyParent.transform.position = knownTrackers[0].transform.position;
		}
	}

	public void FoundTracker(DataNode go)
	{
		// A duplicate find adds nothing to the list, but the toys are still refreshed.
		if(!knownTrackers.Contains(go))
		{
			knownTrackers.Add(go);
		}

		UpdateToys();
	}

	public void LostTracker(DataNode go)
	{
		if(knownTrackers.Contains(go))
		{
			knownTrackers.Remove(go);
		}

		UpdateToys();
	}

	void UpdateToys()
	{
		roarAttackButtons.SetActive(toysActive);
		toyParent.SetActive(toysActive);
		// Cleared first so that Roar and Attack do nothing unless a toy matches below.
		activeToy = null;

		if(toysActive && knownTrackers.Count > 0)
		{
			currentData = knownTrackers[0];
			foreach(ToyModeActions toy in toys)
			{
				// The match ignores case, so a modelPrefab of "TRex" selects a toy named "trex".
				// If several toys match, every one of them is shown and the last one becomes
				// activeToy.
				if(currentData.modelPrefab.ToLower() == toy.name.ToLower())
				{
					activeToy = toy;
					toy.gameObject.SetActive(true);
				}
				else
				{
					toy.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			foreach (ToyModeActions toy in toys) {
				toy.gameObject.SetActive(false);
			}
		}
	}

	public void StopTracking()
	{
		toysActive = false;
		toyModeOn.value = false;
		toyModeOff.value = true;
		DataNode.ToggleToyMode(false);
	}

	public void RoarButton()
	{
		if (activeToy != null)
		{
			activeToy.Roar();
		}
	}

	public void AttackButton()
	{
		if (activeToy != null)
		{
			activeToy.Attack();
		}
	}

	public void TrackingCover(bool _trackingCover)
	{
		toyModeToggleParent.SetActive(!_trackingCover);
		toyParent.SetActive(!_trackingCover);

		if(_trackingCover)
		{
			StopTracking();
		}
		
		// This sets toyParent again from toysActive. When covered, StopTracking has already
		// cleared toysActive, so the toys stay hidden.
		UpdateToys();
	}

	public void ToggleToyMode()
	{
		// UIButton.current tells which toggle fired. If it is neither, toysActive keeps its value,
		// but the refresh and the DataNode notify still run.
		if (UIButton.current.gameObject == toyModeOn.gameObject)
		{
			toysActive = toyModeOn.value;
			toyModeOff.value = !toysActive;
		}
		else if (UIButton.current.gameObject == toyModeOff.gameObject)
		{
			toysActive = !toyModeOff.value;
			toyModeOn.value = toysActive;
		}

		Debug.Log("Toggle toys: " + toysActive);
		UpdateToys();
		DataNode.ToggleToyMode(toysActive);
	}
	
	bool CheckUI()
	{
		RaycastHit hit;
		if ( Physics.Raycast( uiCam.ScreenPointToRay (Input.mousePosition), out hit ))
		{
			return (hit.collider.gameObject.layer == LayerMask.NameToLayer("UI"));
		}

		return false;
	}
}
