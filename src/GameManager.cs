/*
 * Keeps the coin total and the list of owned-player flags in PlayerPrefs, using a singleton that
 * survives scene loads. On first run Start seeds 1000 coins and builds PLAYERS with only the first
 * entry owned; on later runs it loads the saved '#'-joined string. A purchase deducts coins and
 * rewrites that string.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	public static GameManager instance = null;
	public bool isGameOver;
	public int coin_amount;
	public int totalCoins;

	private string allTrainIDs = string.Empty;

	private string[] currentTrainIDs;
	public List<string> PLAYERS = new List<string>();
	public Texture2D downloadNow_texture;
	
	public static GameManager Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return instance;
		}
		set {
			instance = value;
		}
	}
	

	// Use this for initialization
	void Awake () {
		// A duplicate created by reloading a scene destroys itself, so the first copy keeps its
		// loaded state.
		if (instance != null && instance != this) {
						Destroy (this.gameObject);
				} else {
						DontDestroyOnLoad (this.gameObject);
						instance = this;
				}
	}
	
	void Start () {
	 GetFromPlayerPrefs();
	}

	void GetFromPlayerPrefs(){
		InializePlayerPrefs();

		if (!PlayerPrefs.HasKey ("PLAYERS"))
			SetInitialValueToPlayerPref ();
		else
			GetCurrentValueFromDB ();

		 totalCoins = PlayerPrefs.GetInt (GameEnums.TotalCoins);
	}
	
	void InializePlayerPrefs(){
		if(! PlayerPrefs.HasKey(GameEnums.TotalCoins))
		{
			PlayerPrefs.SetInt(GameEnums.TotalCoins,1000);
			PlayerPrefs.SetInt(GameEnums.Player1, 1);

		}

		totalCoins = PlayerPrefs.GetInt (GameEnums.TotalCoins);
	}

	public void RequestToBuyPlayer(int Cost,int trainID){
		// Reads the static instance's fields, so the surviving singleton is charged whichever
		// object this is called on.
		if(instance.totalCoins>=Cost)
		{
			Debug.Log("Train buy Successful");
			instance.totalCoins=instance.totalCoins-Cost;
			PlayerPrefs.SetInt(GameEnums.TotalCoins,instance.totalCoins);
			SetCurrentValueToDB(trainID);	
		}
		else
		{
			Debug.Log("Sorry you dont have enough coins");
			iTween.MoveTo(UpgradeHandler.instance.NEC,iTween.Hash("y",95, "islocal", false,"easeType", "easeInOutExpo","delay",0.2f, "time", 2));
			// The 2.4 s delay starts just after the first 2 s move, which begins at 0.2 s, ends,
			// so the notice appears briefly and then leaves.
			iTween.MoveTo(UpgradeHandler.instance.NEC,iTween.Hash("y", 1300, "islocal", false,"easeType", "easeInOutExpo","delay",2.4f, "time", 2));
		}
	}
	
	public void SetCurrentValueToDB(int index)
	{ 
		// index must lie within PLAYERS. For example, with 1#0#0#0#0 saved, index 2 produces
		// 1#0#1#0#0.
		PLAYERS[index] = "1";
		
		string IDs = string.Empty ;// "1#0#0#0#0#";
		foreach (string id in PLAYERS) {
			IDs = IDs + id + "#";
		}
		
		allTrainIDs=IDs;	
		// Removing the trailing separator keeps the Split in GetCurrentValueFromDB from yielding
		// an empty last entry.
		allTrainIDs = allTrainIDs.TrimEnd(new char[]{'#'});
		
		PlayerPrefs.SetString ("PLAYERS", allTrainIDs);
	}
	
	private void SetInitialValueToPlayerPref()
	{
		for (int i = 0; i < GameEnums.iTotalTrainsAvalaiable; i++) {
			if (i == 0)
				PLAYERS.Add ("1");
			else
				PLAYERS.Add ("0");
		}
		
		string IDs = string.Empty ;// "1#0#0#0#0#";
		foreach (string id in PLAYERS) {
			IDs = IDs + id + "#";
		}
		
		allTrainIDs=IDs;	
		allTrainIDs = allTrainIDs.TrimEnd(new char[]{'#'});
		PlayerPrefs.SetString ("PLAYERS", allTrainIDs);
	}
	
	private void GetCurrentValueFromDB()
	{
		PLAYERS.Clear ();
		if (PlayerPrefs.HasKey ("PLAYERS")) {
			allTrainIDs = PlayerPrefs.GetString ("PLAYERS");
			currentTrainIDs = allTrainIDs.Split (new char[]{'#'});
		
			foreach (string s in currentTrainIDs)
				PLAYERS.Add (s);		
		}
			
	}
	
	// Update is called once per frame
	void Update () {

	}
}
