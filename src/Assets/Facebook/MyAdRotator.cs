/*
 * Collects every component on its own object that implements INetwork and initialises each one in
 * Awake, in component order. Requests go only to enabled networks that are not yet ready. Showing
 * picks ready ones in round-robin order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyAdRotator : MonoBehaviour {
	public static MyAdRotator current = null;

	public bool AllowExitAds = true;

	private List<INetwork> Networks = new List<INetwork>();
	private int NextNetwork;

	void Awake(){
		current = this;

		MonoBehaviour[] components = GetComponents<MonoBehaviour>();
		for (int i=0; i<components.Length; i++){
			if (components[i] is INetwork){
				Networks.Add((INetwork) components[i]);
				((INetwork) components[i]).Init();
			}
		}
	}

	public void RequestInterstitials(){
		for (int i=0; i<Networks.Count; i++){
			INetwork network = Networks[i];
			if (network.IsInterstitialEnabled() && !network.IsInterstitialReady()){
				network.RequestInterstitial();
			}
		}
	}

	public bool IsInterstitialsLoaded(){
		for (int i=0; i<Networks.Count; i++){
			INetwork network = Networks[i];
			if (network.IsInterstitialEnabled() && network.IsInterstitialReady()){
				return true;
			}
		}

		return false;
	}

	public void ShowInterstitials(bool IsExitAd){
		for (int i=0; i<Networks.Count; i++){
			// The search starts at NextNetwork and wraps around. With 3 networks, NextNetwork 1
			// and only index 2 ready, index 2 is shown and NextNetwork becomes (1 + 1 + 1) % 3 =
			// 0. With no networks the loop never runs.
			INetwork network = Networks[(NextNetwork + i) % Networks.Count];

			if (network.IsInterstitialEnabled() && network.IsInterstitialReady()){
				network.ShowInterstitial();
				NextNetwork = (NextNetwork + i + 1) % Networks.Count;
				return;
			}
		}
	}
}
