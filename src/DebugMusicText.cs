/*
 * Debug keyboard control for MusicManager. Each frame it picks a target module, schedules a change
 * on key presses, then shows the current clip name and a looping hint.
 */
using UnityEngine;


public class DebugMusicText : MonoBehaviour {
	public SyncAudioSources sync;
	public TextMesh debugText1;
	public TextMesh debugText2;

	public MusicManager manager {
		get {
			return MusicManager.Instance;
		}
	}

	// Update is called once per frame
	void Update () {

		int changeTo = (manager.moduleIndex+1) % manager.modules.Length;
		if(Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift) ){
			// C# % keeps the sign, so a result of -1 is wrapped to the last index. Example: with 4
			// modules at index 0, the target is 3.
			changeTo = (manager.moduleIndex-1) % manager.modules.Length;
			if(changeTo < 0) { changeTo+=manager.modules.Length;}
		}
		if(Input.GetKeyDown(KeyCode.Space)) {
			manager.ScheduleModuleChange(changeTo);
		}

		if(Input.GetKeyDown(KeyCode.Return)) {
			// Return exits with ImmediateSynced, while Space uses the default Normal exit.
			manager.ScheduleModuleChange(changeTo, MusicManager.MusicModuleExitBehavior.ImmediateSynced);
		}

		if(Input.GetKeyDown(KeyCode.Alpha1)) {
			manager.ScheduleModuleChange(1);
		}
		if(Input.GetKeyDown(KeyCode.Alpha2)) {
			manager.ScheduleModuleChange(2);
		}
		if(Input.GetKeyDown(KeyCode.Alpha3)) {
			manager.ScheduleModuleChange(3);
		}
		if(Input.GetKeyDown(KeyCode.Alpha4)) {
			manager.ScheduleModuleChange(4);
		}
		if(Input.GetKeyDown(KeyCode.Alpha0)) {
			manager.ScheduleModuleChange(0);
		}

		UpdateText();
	}

	public void UpdateText() {

		string text1 = "null";
		if(sync.sources[sync.index].clip!=null) {
			text1 = sync.sources[sync.index].clip.name;
		}
		string text2 = "null";
		if(sync.sources[sync.nextIndex].clip!=null) {
			text2 = sync.sources[sync.nextIndex].clip.name;
		}

		debugText1.text = text1;

		// The hint appears when the current and next sources hold clips with the same name.
		if(text1 == text2) {
			debugText2.text = "Looping\n press space to continue";
		} else {
			debugText2.text = " ";
		}
	}
}
