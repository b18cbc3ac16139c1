/*
 * Reports the game as unlocked, and its helper sends an error description, under the key "error",
 * to the analytics binding as an event named by errorType.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPUnlocker : MonoBehaviour {

	private const string PRODUCT_ID = "starhammertacticsunlock";
	private const string UNLOCKED = "unlocked";
	private const string RECEIPT = "trans_receipt";

	public GameObject ConfirmDialogPrefab;
	
	private bool _unlocked;

	private void Start() {
		Debug.Log("Start IAPUnlocker");
	}

	public bool Unlocked { 
		get { return true; }
	}

	public void Unlock() {
	}

	private void LogErrorForAnalytics(string errorType, string desc) {
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add("error", desc);
		FlurryBinding.logEventWithParameters(errorType, parms, false);
	}
}
