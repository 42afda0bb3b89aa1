/*
 * Shared static values for all scenes: level and train counts, current selections, and string
 * names that GameManager uses as PlayerPrefs keys, such as TotalCoins and Player1.
 */
using UnityEngine;

public static class GameEnums
{
	public static int iCurrentLevel =1;
	public static int iTotalLevels =11;
	/// <summary>
	/// GameManager creates one owned-or-not entry per train from this count. Changing it alters the
	/// length of a newly created PLAYERS list, but not one already saved.
	/// </summary>
	public static int iTotalTrainsAvalaiable=5;
	public static string TotalCoins = "TotalCoins";
	public static string TrainSelected="TrainSelected";
	public static string LevelSelected="LevelSelected"; 

	public static string NoAdsDone="NoAdsDone"; 
	public static string  PageCount_LevelSelection="PageCount_LevelSelection";
	
	public static string  TotalLevelUnlocked="TotalLevelUnlocked";

	public static string  sSceneToBeLoaded="Menu";
	public static string  sTotalUnlockedLevels="UnloackedLevelsCount";

	public static string  isSubscribed="isSubscribed";
	
	public static string  isShare="isShare";
	public static string  isRate="isRate";
	public static string  PageCount="PageCount";


	#region Player Upgraded
	public static string Player1="Player1";
	public static string Player2="Player2";
	public static string Player3="Player3";
	public static string Player4="Player4";
	public static string Player5="Player5";
	
	public static int i_CurrentPlayerSelected = 0;
	public static int iMenuEnableIndex =0;
	#endregion
}
