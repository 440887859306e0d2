/*
 * Declares the contract each ad network implements for banners and interstitials, plus a numbered
 * enum of two native dialog modes.
 */
using UnityEngine;
using NativeDialogModes;

public interface INetwork {
    string GetName();
    void SetEnabled ( bool enabled );
    void Init ();

	void HideBanner(bool hide);
	void CreateBanner();
	void Refresh();
	
	
	void RequestInterstitial ();
	void ShowInterstitial ();
	
	bool IsInterstitialReady ();
	
	bool IsBannerEnabled ();
	bool IsInterstitialEnabled ();
}

namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE					= 0,
		FAST_APP_SWITCH_SHARE_DIALOG		= 1,
	};
}
