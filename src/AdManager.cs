/*
 * Shows AdMob banner and interstitial ads through one shared component reached by the lazy
 * instance property. While GameManager reports the home state and ads are enabled, Update starts a
 * timed cycle that loads an interstitial and shows it 30 seconds later if the game is still at
 * home. Banners load hidden and are shown or hidden on request. When an interstitial closes, fails
 * to load or sends the player out of the app, the Game scene reloads if GameManager flags a
 * restart.
 */
using UnityEngine;
using System;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{
	/// <summary>
	/// Null until RequestBanner runs, so ShowBanner, HideBanner and DestroyBanner need a request
	/// made first.
	/// </summary>
	BannerView bannerView;
	/// <summary>
	/// Replaced on each RequestInterstitial call and null until the first one, so ShowInterstitial,
	/// IsInterstitialLoaded and DestroyInterstitial need a request made first.
	/// </summary>
	InterstitialAd interstitial;



	//----CORE----
	
	private static AdManager _instance = null;
	public static AdManager instance
	{
		get {
			if (!_instance) {
				// Uses an AdManager already in the scene if one is found, and creates a new
				// GameObject carrying one only when none exists.
				_instance = FindObjectOfType (typeof(AdManager)) as AdManager;
				
				if (!_instance) {
					GameObject obj = new GameObject ("AdManager");
					
					_instance = obj.AddComponent<AdManager> ();
				}
			}
			
			return _instance;
		}
	}

	private Job _job;
	private bool isMenuAdCount = true;


	void OnApplicationQuit()
	{
		_instance = null;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// isMenuAdCount gates this block: MenuAds clears it when it begins and sets it again after
		// its wait, so only one request-and-show cycle runs at a time.
		if(GameManager.instance.stateIsHome() && isMenuAdCount && GameManager.instance.IsGameHaveAds)
		{
			_job = Job.make(MenuAds());
			instance.RequestInterstitial();
		}		
	}

	IEnumerator MenuAds()
	{
		this.isMenuAdCount = false;
		yield return new WaitForSeconds(30.0f);

		// The interstitial is shown only if the game is still at home after the wait; otherwise
		// the loaded ad stays unused until the next request destroys it.
		if(GameManager.instance.stateIsHome())
			instance.ShowInterstitial();
		this.isMenuAdCount = true;
		this._job.kill();
	}


	//----BANNERS----

	public void RequestBanner(){
		string ADMOB_BANNER_UNIT_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
		
		// Create a smart banner at the top of the screen.
		bannerView = new BannerView (ADMOB_BANNER_UNIT_ID, AdSize.SmartBanner, AdPosition.Top);
		
		// Register for ad events.
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		
		// Load a banner ad.
		bannerView.LoadAd (createAdRequest());	
	}
	
	public void ShowBanner(){
		bannerView.Show ();
	}
	
	public void HideBanner(){
		bannerView.Hide ();
	}
	
	public void DestroyBanner(){
		bannerView.Destroy ();
	}

	//----END BANNERS----


	
	//----INTERSTITIAL----
	public void RequestInterstitial(){
		// Each call destroys the previous InterstitialAd, builds a new one and registers the
		// handlers on it.
		string ADMOB_INTERSTITIAL_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd (ADMOB_INTERSTITIAL_UNIT_ID);
		
		// Register for ad events.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		
		// Load an interstitial ad.
		interstitial.LoadAd (createAdRequest());
	}
	
	
	public void ShowInterstitial(){
		// An ad that has not finished loading is skipped, not queued.
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else {
			print ("Interstitial is not ready yet.");
		}
	}

	public bool IsInterstitialLoaded(){
		return interstitial.IsLoaded ();
	}

	public void DestroyInterstitial(){
		interstitial.Destroy ();
	}
	//----END INTERSTITIAL----
	
	
	private AdRequest createAdRequest(){
		// Banner and interstitial requests both come from this builder, so the test devices,
		// keyword and targeting set here apply to every ad loaded.
		return new AdRequest.Builder()
			.AddTestDevice("SIMULATOR")
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
				.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
				.Build();
	}
	
	#region Banner callback handlers
	
	private void HandleAdLoaded(object sender, EventArgs args)
	{
		// The banner is hidden as soon as it loads, so it appears only when ShowBanner is called.
		HideBanner();
		print ("HandleAdLoaded event received.");
	}
	
	private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print ("HandleFailedToReceiveAd event received with message: "
		       + args.Message);
	}
	
	private void HandleAdOpened(object sender, EventArgs args)
	{
		print ("HandleAdOpened event received");
	}
	
	private void HandleAdClosing(object sender, EventArgs args)
	{
		print ("HandleAdClosing event received");
	}
	
	private void HandleAdClosed(object sender, EventArgs args)
	{
		print ("HandleAdClosed event received");
	}
	
	private void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print ("HandleAdLeftApplication event received");
	}
	
	#endregion
	
	#region Interstitial callback handlers
	
	private void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print ("HandleInterstitialLoaded event received.");
	}
	
	private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print ("HandleInterstitialFailedToLoad event received with message: " 
		       + args.Message);
		// A failed load still carries out a pending restart, so the Game scene reloads whether or
		// not an ad is seen.
		if (GameManager.instance.IsRestartGame)
			Application.LoadLevel ("Game");
	}
	
	private void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print ("HandleInterstitialOpened event received");
	}
	
	private void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print ("HandleInterstitialClosing event received");
	}
	
	private void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print ("HandleInterstitialClosed event received");
		// Reloading here makes a restart wait until the player closes the interstitial.
		if (GameManager.instance.IsRestartGame)
			Application.LoadLevel ("Game");
	}
	
	private void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print ("HandleInterstitialLeftApplication event received");
		if (GameManager.instance.IsRestartGame)
			Application.LoadLevel ("Game");
	}
	
	#endregion
}
