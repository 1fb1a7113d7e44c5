using UnityEngine;
#if UNITY_WEBPLAYER
using Kongregate.UnityAPI;
#endif
public class LevelStats:MonoBehaviour{
	const int totalLevels=18;
	const string acedStr="Aced";
	const string pacifiedStr="Pacd";
	const string timeStr="L{0:00}_Time";
	const string levelProgressionStr="Prog";
	static string[] timeStrs;
	static LevelStats(){
		timeStrs = new string[totalLevels];
		for (int i=0; i<totalLevels; i++) {
			timeStrs[i]=string.Format(timeStr,i);
		}
	}
	public enum StatType{
		Ace,
		Pacifist,
		Secret,
	}
	public static bool[] isAced;
	public static int totalAced;
	public static bool isAllAced;
	public static bool[] isPacified;
	public static int totalPacified;
	public static bool isAllPacified;
	public static int[] levelTime;
	public static int totalLevelTime;
	static int levelProgression;
	public static int LevelProgression{
		get{
			if (GameSettings.IsProgressEnabled) {
				return levelProgression;
			}
			return totalLevels;
		}
		set{
			if (GameSettings.IsProgressEnabled) {
				levelProgression=value;
			}
		}
	}
	public static bool isGameCompleted{
		get{
			return LevelProgression>=totalLevels;
		}
	}
	public struct StatsState{
		public bool show;
		public bool justAced;
		public bool justPacified;
		public int oldTime;
		public int time;
		public int levelIndex;
		public StatsState(int levelIndex){
			this.levelIndex=levelIndex;
			justPacified=false;
			justAced=false;
			if (levelIndex>-1) {
				oldTime=levelTime[currentLevel];
			} else {
				oldTime=LevelTimer.noTime;
			}
			time=LevelTimer.noTime;
			show=showLevelStats;
		}
		public bool WillShowAlert{
			get{
				return show && (justAced || justPacified);
			}
		}
	}
	static int currentLevel;
	public static bool isCurrentlyAcing;
	public static bool isCurrentlyPacifying;
	static bool isLevelClean;
	public static bool IsLevelClean{
		get{ return isLevelClean; }
		set{
			if (isLevelClean && !value) {
				LevelTimer.Hide();
			}
			isLevelClean=value;
		}
	}
	public static bool showLevelStats{
		get{
			return isGameCompleted && isLevelClean;
		}
	}
	public static void StartLevel(int levelIndex){
		currentLevel=levelIndex;
		isCurrentlyAcing=true;
		isCurrentlyPacifying=true;
		IsLevelClean=GameSettings.IsProgressEnabled;
		LevelTimer.instance.StartLevel(levelTime[currentLevel]);
	}
	public static void FinishLevel(out int newUnlock){
		newUnlock=-1;
		if (currentLevel<0) {
			return;
		}
		StatsState stats = new StatsState(currentLevel);
		int oldUnlock=BestUnlockedEnding();
		if (isLevelClean) {
			if (isCurrentlyAcing && !isAced[currentLevel]) {
				isAced[currentLevel]=true;
				stats.justAced=true;
			}
			if (isCurrentlyPacifying && !isPacified[currentLevel]) {
				isPacified[currentLevel]=true;
				stats.justPacified=true;
			}
			levelTime[currentLevel]=LevelTimer.instance.EndLevel();
			if (levelTime[currentLevel]!=stats.oldTime) {
				stats.time=levelTime[currentLevel];
			}
			LevelProgression=Mathf.Max(currentLevel+1,LevelProgression);
		}
		currentLevel=-1;
		Save();
		int newUnlocked=BestUnlockedEnding();
		if (newUnlocked!=oldUnlock) {
			newUnlock=newUnlocked;
		}

		LevelAlerts.instance.SetStatsState(stats);
	}
	public static void GameCompleted(){
		if (!isGameCompleted) {
			LevelProgression=totalLevels;
			Save();
		}
	}
	public static int BestUnlockedEnding(){
		int completion = (isAllAced?1:0)+(isAllPacified?1:0);
		switch(completion){
		case 0:
			return 1;
		case 1:
			return 1;
		case 2:
			return 2;
		default:
			return 1;
		}
	}
	public static void Load(){
		isAced=new bool[totalLevels];
		isPacified=new bool[totalLevels];
		levelTime=new int[totalLevels];
		for (int i=0; i<totalLevels; i++) {
			levelTime[i]=GameSave.Int[timeStrs[i]];
			if (levelTime[i]==0) {
				levelTime[i]=LevelTimer.noTime;
			}
		}
		Com.IntToBools(isAced,GameSave.Int[acedStr]);
		Com.IntToBools(isPacified,GameSave.Int[pacifiedStr]);
		levelProgression=GameSave.Int[levelProgressionStr];
		UpdateCompletionStats();
	}
	public static void Save(){
		GameSave.saveOnChange=false;
		for (int i=0; i<totalLevels; i++) {
			if (levelTime[i]==0) {
				levelTime[i]=LevelTimer.noTime;
			}
			GameSave.Int[timeStrs[i]]=levelTime[i];
		}
		GameSave.Int[acedStr]=Com.BoolsToInt(isAced);
		GameSave.Int[pacifiedStr]=Com.BoolsToInt(isPacified);
		GameSave.Int[levelProgressionStr]=levelProgression;
		GameSave.saveOnChange=true;
		UpdateCompletionStats();
	}
	static void UpdateCompletionStats(){
		int completion;
		GetStatCompletion(StatType.Ace,out totalAced,out completion);
		isAllAced=totalAced>=completion;
		GetStatCompletion(StatType.Pacifist,out totalPacified,out completion);
		isAllPacified=totalPacified>=completion;
		totalLevelTime=0;
		for (int i=0; i<totalLevels; i++) {
			if (levelTime[i]==0) {
				levelTime[i]=LevelTimer.noTime;
			}
			totalLevelTime+=levelTime[i];
		}
		if (Kongregate.instance!=null) {
			Kongregate.instance.ResubmitAllStats();
		}
	}
	public static void ResetAll(){
		isAced=new bool[totalLevels];
		isPacified=new bool[totalLevels];
		levelTime=new int[totalLevels];
		LevelProgression=0;
		Save();
	}
	public static void UnlockAllLevels(){
		LevelProgression=totalLevels;
		Save();
	}
	public static void GetStatCompletion(StatType statType,out int completion,out int total){
		switch(statType){
		case StatType.Ace:
			completion=CountStat(isAced);
			total=totalLevels;
			break;
		case StatType.Pacifist:
			completion=CountStat(isPacified);
			total=totalLevels;
			break;
		default:
			completion=0;
			total=0;
			break;
		}
	}
	static int CountStat(bool[] stat){
		int total = 0;
		for (int i=0; i<stat.Length; i++) {
			if (stat[i]) {
				total++;
			}
		}
		return total;
	}
	void OnEnable(){
		Load();
	}
}
