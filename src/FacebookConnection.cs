/*
 * Connects the game to Facebook through the Facebook SDK, and separately posts level results to a
 * stats server. Start initializes the SDK only on iPhone or after a login has been recorded in
 * PlayerPrefs. Login initializes on demand, then requests basic access; CheckPublishPermission
 * then asks for publish rights, and OnLoginCompleted runs any invite or high-score request that
 * was waiting on that login. IsLoggedIn is false until IsReady is set, so the invite, share and
 * publish methods stay inactive until initialization finishes.
 */
using Facebook;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookConnection : MonoBehaviour {
	public static FacebookConnection current = null;
	
	public GameObject ConnectButton;
	public GameObject InviteButton;

	private bool IsInitCalled;
	private bool IsReady;
	private bool _hasWriteAccess;

	/// <summary>
	/// Pending requests recorded when InviteFriends or ShowHighScores had to log in first;
	/// OnLoginCompleted clears and replays them.
	/// </summary>
	private bool InviteFriendsAfterLogin;
	private bool ShowHighScoreAfterLogin;

	private string StatsURL = "http://www.game-studio.example/swoopybird/server/stats.php";
	private string FeedLink = "https://apps.facebook.com/swoopybird/";
	private string FeedPicture = "https://www.game-studio.example/swoopybird/images/icon.jpg";

	private string hashKey = "YOUR_STATS_HASH_KEY";
	private string leaderboardId = "2";

	
	void Awake(){
		current = this;
	}

	void Start () {
		if (!IsInitCalled){
			IsInitCalled = true;
			
			// CheckPublishPermission writes the saved flag after a successful login, so on other
			// platforms the SDK stays uninitialized until the player logs in once.
			if (PlayerPrefs.GetString("Facebook-Init", "no") == "yes" || Application.platform == RuntimePlatform.IPhonePlayer){
				FB.Init(OnInitComplete, OnHideUnity);
			}
		}
	}
	
	public void Login (){
		if (IsReady){
			if (!FB.IsLoggedIn) {
				FB.Login("basic_info", CheckPublishPermission);
			}
		} else {
			// Marks init as requested so a later Start does not call FB.Init again; this path goes
			// straight to login without OnInitComplete, so the buttons only change once login
			// completes.
			IsInitCalled = true;
			
			FB.Init(delegate(){
				IsReady = true;
				FB.Login("basic_info", CheckPublishPermission);
			}, OnHideUnity);
		}
	}
	
	public void ShowHighScores(){
		if (IsLoggedIn()){
			GameManager.getInstance().HighScores();
		} else {
			ShowHighScoreAfterLogin = true;
			Login();
		}
	}
	
	public void InviteFriends(){
		if (IsLoggedIn()){
			
			FacebookDelegate cb = Callback;
			FB.AppRequest("Come and lets play Swoopy Bird!", null, "", null, null, "", "", cb);
		} else {
			InviteFriendsAfterLogin = true;
			Login();
		}
		
	}

	public void Share(int level, int stars, int score){
		string name = "I just completed Level " + level + " in Swoopy Bird!";
		string description = "I have passed Level " + level + " with " + stars + " stars and " + score + " points.";
		string callToAction = "Click on the post to download and play Swoopy Bird with me.";

		// No pending flag is set here, so after logging in the caller has to call Share again for
		// the post to happen.
		if (!IsLoggedIn()){
			Login();
		} else { 
			Dictionary<string, string[]> Properties = null;
			FB.Feed("", FeedLink, name, description, callToAction, FeedPicture, "", "", "", "", Properties, null);
		}
	}

	public void OnLevelComplete(int level){
		if (IsLoggedIn()){
			FB.API("/me/permissions", HttpMethod.GET, delegate(FBResult permResult) {
				// Permission is detected by finding the literal publish_actions entry with value 1
				// in the raw response text, so the post is skipped when the text is null or lacks
				// that exact spelling.
				if (permResult.Text != null && permResult.Text.Contains("\"publish_actions\":1")){
					Dictionary<string, string> query = new Dictionary<string, string>();
					query["level"] = "https://www.game-studio.example/swoopybird/opengraph/levels.php?level="+level;
					FB.API("/me/swoopybird:complete?", HttpMethod.POST, Callback, query);
				}
			}, null);
			
		}
	}

	public void PublishScore(int score){
		if (IsLoggedIn()){
			FB.API("/me/permissions", HttpMethod.GET, delegate(FBResult permResult) {
				if (permResult.Text != null && permResult.Text.Contains("\"publish_actions\":1")){
					Dictionary<string, string> query = new Dictionary<string, string>();
				
					query["score"] = score.ToString();
					FB.API("/me/scores", HttpMethod.POST, Callback, query);
				}
			}, null);
		}
	}

	/// <summary>
	/// FB.IsLoggedIn is only consulted once IsReady is set, so before initialization this returns
	/// false.
	/// </summary>
	public bool IsLoggedIn(){
		if (IsReady){
			return FB.IsLoggedIn;
		}

		return false;
	}


	public bool HasWriteAccess(){
		return _hasWriteAccess;
	}
	
	private void CheckPublishPermission(FBResult result){
		if (IsReady && FB.IsLoggedIn){
			
			// The stored flag makes the install event publish at most once per device; it is set
			// before the call, so a failed publish is not retried.
			if (PlayerPrefs.GetInt("publish-fb-install", 0) != 1){
				PlayerPrefs.SetInt("publish-fb-install", 1);
				FB.PublishInstall(delegate(FBResult publishResult){
					
				});
				
			}
			
			PlayerPrefs.SetString("Facebook-Init", "yes");
			PlayerPrefs.Save();
			
			FB.API("/me/permissions", HttpMethod.GET, delegate(FBResult permResult) {
				if (permResult.Text != null && permResult.Text.Contains("\"publish_actions\":1")){
					_hasWriteAccess = true;
					OnLoginCompleted();
				} else {
					// Asks for publish rights in a second login, then re-reads permissions;
					// OnLoginCompleted runs whether or not they were granted, with _hasWriteAccess
					// recording the outcome.
					FB.Login("publish_actions", delegate(FBResult loginRes){
						FB.API("/me/permissions", HttpMethod.GET, delegate(FBResult grantResult) {
							_hasWriteAccess = grantResult.Text != null && grantResult.Text.Contains("\"publish_actions\":1");
							OnLoginCompleted();
						}, null);
					});
				}
			}, null);
		}
	}


	public void SubmitStats(int level, int score, int stars, bool result, int seconds, int moves){

		StartCoroutine(PostStats(level, score, stars, result, seconds, moves));
	}


	IEnumerator PostStats(int level, int score, int stars, bool result, int seconds, int moves){
		
		// Hash input is level, score, leaderboard id and hashKey joined by colons; for level 3 and
		// score 150 it is 3:150:2: followed by hashKey.
		string hash = Util.MD5(level+":"+score+":"+leaderboardId +":"+ hashKey);

		WWWForm form = new WWWForm();
		form.AddField ("hash", hash);
		form.AddField ("lb", leaderboardId);
		form.AddField ("stars", stars);
		form.AddField ("level", level);
		form.AddField ("score", score);
		form.AddField ("seconds", seconds);
		form.AddField ("moves", moves);
		form.AddField ("mode", "1");
		form.AddField ("version", Util.version);
		form.AddField ("random", AdRotatorConfig.current.randomId);

		if (result){
			form.AddField ("result", "1");
		} else {
			form.AddField ("result", "0");
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer){
			form.AddField ("platform", "iOS");
		} else if (Application.platform == RuntimePlatform.WP8Player){
			form.AddField ("platform", "WP8");
		} else if (Application.platform == RuntimePlatform.Android){
			if (Util.IsForAmazon){
				form.AddField ("platform", "Amazon");
			} else if (Util.IsForSamsung){
				form.AddField ("platform", "Samsung");
			} else if (Util.IsForNokia){
				form.AddField ("platform", "Nokia");
			} else {
				form.AddField ("platform", "Android");
			}
		} else {
			form.AddField ("platform", "Editor");
		}
		
		WWW www = new WWW(StatsURL, form);
		
		// Waits until the request finishes; the response is never read, and Dispose then releases
		// the request.
		yield return www;
		www.Dispose();
		
		yield return null;
	}

	private void OnLoginCompleted(){

		// Each flag is cleared before its replay, so every pending request runs once; the invite
		// replays before high scores.
		if (InviteFriendsAfterLogin){
			InviteFriendsAfterLogin = false;
			InviteFriends();
		}
		
		if (ShowHighScoreAfterLogin){
			ShowHighScoreAfterLogin = false;
			ShowHighScores();
		}


		ConnectButton.SetActive(false);
		InviteButton.SetActive(true);
	}

	private void OnInitComplete(){

		IsReady = true;
		
		if (IsLoggedIn()){
			ConnectButton.SetActive(false);
			InviteButton.SetActive(true);
		} else {
			ConnectButton.SetActive(true);
			InviteButton.SetActive(false);
		}
	}
	
	void Callback(FBResult response) {

	}

	public static string GenerateUniqueId(int lenght){
		
		string keySet = "0123456789abcdefghijklmnopqrstuvwxABCDEFGHIJKLMNOPQRSTUVWXYZ";
		string RString = "";
		
		// Random.Range with integer bounds excludes the upper bound, so each pick is a valid index
		// into keySet; a length of zero or less returns an empty string.
		for (int i=0; i<lenght; i++){
			RString += keySet.Substring(Random.Range(0,keySet.Length), 1);
		}
		
		return RString;
	}
	
	void OnHideUnity(bool isGameShown){
		
	}
}
