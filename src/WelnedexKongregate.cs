using UnityEngine;
#if UNITY_WEBPLAYER
using Kongregate.UnityAPI;
#endif
public class WelnedexKongregate:Kongregate{
	const string levelsCompleteStr="LevelsComplete";
	const string gameCompleteStr="GameComplete";
	const string acedStr="Spades";
	const string pacifiedStr="Hearts";
	const string totalLevelTimeStr="TotalLevelTime";

	const int caves4Index=10;
	const string caves4TimeStr="LevelTimeCaves4";
	public override void ResubmitAllStats(){
		if (!isAPILoaded) {
			return;
		}
		if (LevelStats.LevelProgression>0) {
			SubmitStat(levelsCompleteStr,LevelStats.LevelProgression);
		}
		if (LevelStats.isGameCompleted) {
			SubmitStat(gameCompleteStr,1);
			SubmitStat(acedStr,LevelStats.totalAced);
			SubmitStat(pacifiedStr,LevelStats.totalPacified);
			SubmitStat(totalLevelTimeStr,LevelStats.totalLevelTime);
		}
		if (LevelStats.LevelProgression>caves4Index) {
			SubmitStat(caves4TimeStr,LevelStats.levelTime[caves4Index]);
		}
	}
}
