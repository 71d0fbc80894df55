/*
 * Keeps this object alive across scene loads, and on Awake starts the Tune SDK with the
 * inspector-set IDs and records a session.
 */
using System;
using TuneSDK;
using UnityEngine;

public class TuneScript : MonoBehaviour
{
	[SerializeField]
	private string advertiserId;

	[SerializeField]
	private string conversionKey;

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		Tune.Init(this.advertiserId, this.conversionKey);
		Tune.MeasureSession();
	}
}
