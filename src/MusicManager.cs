using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour {
	public static MusicManager instance;

	//A MusicModuleClips is one "clip" in the actual music you hear
	//It's a list of clips, which are UnityEngine.AudioClips to be played one after another.
	//This is so that we can shorten the time taken to seemlessly go from one clip to another
	//The way famitracker works is that it only has one "loop point" within each song, which means that any accent "coda" to the song
	//	Is played on each loop
	//We don't want this, so we have to break the song into
	//Part1,Part2,Part1_Low,Part2_Low,Outro (A total of 5 clips. Each clip is one "MusicModuleClip". (Rules on this later))

	/*Now, with this we can play Part1, then Part2, because there are breakpoints in the song that
		The parts will be snapped to when the next clip is scheduled. This means we can program clips that play in any order, or repeat. 
		On an exit, the snapping also happens, so that when the clip "Part2" is playing, and "Outro" is scheduled to play, at the next break
		The clip will be traded in for an outro.
	*/

	public MusicModule[] modules;
	/// <summary>
	/// Index 0 acts as "no music module". It is the one started in Awake.
	/// </summary>
	public int moduleIndex;
	public int nextModuleIndex;
	MusicModuleState nextModuleStartState;

	public SyncAudioSources sync;

	Dictionary<string, int> nameAtlas;

	public static MusicManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindWithTag("Music").GetComponent<MusicManager>();
			}
			return instance;
		}
	}

	public static bool IgnoreBeat {
		get {
			return Instance.ThisModule.ignoreBeat;

		}
	}

	public MusicModule ThisModule {
		get {
			return modules[moduleIndex];
		}
	}
	public MusicModule NextModule {
		get {
			return modules[nextModuleIndex];
		}
	}

	void Awake() {
		this.nameAtlas = new Dictionary<string, int>();
		for(int i = 0; i < modules.Length; i++) {

			// Module 0 starts active, so it schedules its first clip before the others are
			// initialized.
			this.modules[i].Initialize(this, i == 0);
			// Names must be unique; Dictionary.Add throws on a duplicate.
			nameAtlas.Add(modules[i].name, i);
		}
		this.moduleIndex = 0;
		this.nextModuleIndex  = 0;
	}

	public void ScheduleModuleChange(string moduleName, MusicModuleExitBehavior behavior = MusicModuleExitBehavior.Normal){
		int index = 0;
		// An unknown name leaves index at 0, so the change goes to module 0.
		this.nameAtlas.TryGetValue(moduleName, out index);
		ScheduleModuleChange(index, behavior);
	}

	public void ScheduleModuleChange(int newModuleIndex = 0, MusicModuleExitBehavior behavior = MusicModuleExitBehavior.Normal) {
		//Track the new Index
		this.nextModuleIndex = newModuleIndex;
		// nextModuleIndex is already updated before this early return. Asking for the current
		// module does nothing unless it is already breaking.
		if(nextModuleIndex == moduleIndex && ! ThisModule.breaking) {
			return;
		}
		//Whenever there's no module in the current music scene, just make the next module start immediately
		if(moduleIndex == 0 && behavior == MusicModuleExitBehavior.Normal) {
			// Leaving module 0 has nothing to wait for, so a Normal change starts at once.
			behavior = MusicModuleExitBehavior.Immediate;
		}
		switch(behavior) {
			case MusicModuleExitBehavior.Normal:
				this.nextModuleStartState = modules[nextModuleIndex].GetNextEligibleState(MusicModuleState.Intro);
				break;

			case MusicModuleExitBehavior.Immediate:
				this.nextModuleStartState = modules[nextModuleIndex].GetNextEligibleState(MusicModuleState.Intro);
				break;

			case MusicModuleExitBehavior.ImmediateSynced:
				// Synced entry goes straight to Loop to keep the current position, so the target
				// needs a loop clip.
				this.nextModuleStartState = MusicModuleState.Loop;
				break;
			default: break;
		}
		// The start state must be stored first, because the exit reads it through NextClip.
		modules[moduleIndex].ScheduleExit(behavior);
	}

	public void FinishModuleTransition() {
		// The index must change before the module starts, because scheduling its next clip reads
		// the manager's indices.
		this.moduleIndex = nextModuleIndex;
		this.modules[moduleIndex].FinishModuleTransition(nextModuleStartState);
	}

	#region MusicManager: Structs & Enums
	public enum MusicModuleExitBehavior {
		Normal,
		Immediate,
		ImmediateSynced
	}

	public enum MusicModuleState {
		Inactive,
		Intro,
		Loop,
		Outro
	}

	//MusicModuleClip: One AudioClip
	//MusicModuleClip Rules:
	//		A clip will describe its head, when it can be broken or not, and when can it break to
	//		A clip will momentarily start on the clip that it can break to if it's not already inside it.
	//		This way it will always break on its next defined breakpoint.
	//		Except for outros, which perform instantaneously

	//		A seamless transition is possible by setting up the exactly next MusicModuleClip after it



	[System.Serializable]
	public class MusicModuleClip {
		public AudioClip clip;
		[HideInInspector]
		public int startS;
		[HideInInspector]
		public int endS;
		[HideInInspector]
		public int lengthS;

		public float smoothStart = 0f;
		[HideInInspector]
		public int smoothStartS;

		[HideInInspector]
		public int[] breakPositions;

		public int breakpoints = 1;

		public int firstSample {
			get {
				return this.breakPositions[0];
			}
		}
		public int lastSample {
			get {
				return this.breakPositions[this.breakPositions.Length-1];
			}
		}

		//This can be called Runtime as well, so I'm not demarcating it as [ContextMenu()]
		public void CalculateBounds() {
			if(this.clip == null) {
				this.startS = 0;
				this.endS = 0;
				this.lengthS = 0;
				return;
			}
			// Each clip is trimmed by edgeBufferSamples at both ends. A 176000-sample clip gives
			// startS 3748, endS 172252 and lengthS 168504.
			this.startS = MusicUtil.edgeBufferSamples;
			this.endS = this.clip.samples - this.startS;
			this.lengthS = this.endS - this.startS;

			// smoothStart is a 0..1 fraction of the trimmed span and sets where a clip enters when
			// another clip comes before it.
			this.smoothStartS = (int) Mathf.Lerp(startS, endS, this.smoothStart);

			// breakpoints + 1 evenly spaced positions, from startS through endS. With a null clip
			// this array stays unset.
			this.breakPositions = new int[breakpoints+1];
			for(int i = 0; i < this.breakPositions.Length; i++) {
				this.breakPositions[i] = (int) Mathf.Lerp(startS, endS, ((float)i)/breakpoints);
			}
		}
		public void DebugPrint() {
			for(int i = 0; i < this.breakPositions.Length; i++) {
				Debug.Log("Break Position "+i+": "+breakPositions[i]);
			}
		}

		public int GetNextBreakpointIndex(int absoluteSampleTime) {
			// Starts at 1, so the result is never the start position.
			int i = 1;
			// Returns the first position at or after the time, capped at the last one. With [3748,
			// 88000, 172252], 50000 gives 1 and 200000 gives 2.
			for(; i < this.breakPositions.Length-1 && absoluteSampleTime > this.breakPositions[i]; i++){}

			return i;
		}

		public int GetNextBreakpoint(int absoluteSampleTime) {
			return this.breakPositions[GetNextBreakpointIndex(absoluteSampleTime)];
		}

		public float GetIntervalPosition(int absoluteSampleTime) {
			int breakIndex = GetNextBreakpointIndex(absoluteSampleTime);
			// The fraction, from 0 to 1, through the interval that ends at the next breakpoint.
			return Mathf.InverseLerp(breakPositions[breakIndex-1], breakPositions[breakIndex], absoluteSampleTime);
		}

		public int GetRelativePosition(int absoluteSampleTime) {
			return absoluteSampleTime - this.firstSample;
		}

		public int GetAbsolutePosition(float intervalPosition, int intervalIndex=0) {

			intervalIndex = Mathf.Min(intervalIndex, this.breakPositions.Length-1);

			// The inverse of GetIntervalPosition, for one interval.
			return (int) Mathf.Lerp(breakPositions[intervalIndex], breakPositions[intervalIndex+1], intervalPosition);
		}
	}

	//A MusicModule is a set of clips aranged in one order (Intro->loop->outro)

	[System.Serializable]
	public class MusicModule {
		public string name;
		public bool ignoreBeat;

		[HideInInspector]
		public MusicModuleState state;
		[HideInInspector]
		public MusicModuleState nextState;


		public MusicModuleClip intro;
		public MusicModuleClip loop;
		public MusicModuleClip outro;

		[HideInInspector]
		public bool breaking;

		MusicManager manager;

		public MusicModuleClip ThisClip {
			get {
				return GetClipFor(this.state);
			}
		}
		public MusicModuleClip NextClip {
			get {
				// Once this module is leaving, its next clip is the starting clip of the incoming
				// module.
				if(this.nextState == MusicModuleState.Inactive) {
					// An incoming module with no clips (module 0 as no music) gives its empty loop.
					MusicModule nextModule = manager.modules[manager.nextModuleIndex];
					return nextModule.GetClipFor(manager.nextModuleStartState) ?? nextModule.loop;
				}
				return GetClipFor(this.nextState);
			}
		}

		public void Initialize(MusicManager manager, bool startActive = false) {
			this.manager = manager;
			this.state = MusicModuleState.Inactive;
			this.nextState = MusicModuleState.Inactive;
			this.intro.CalculateBounds();
			this.loop.CalculateBounds();
			this.outro.CalculateBounds();
			if(startActive){
				FinishModuleTransition(MusicModuleState.Intro);
			}
		}

		public void ScheduleExit(MusicModuleExitBehavior behavior = MusicModuleExitBehavior.Normal) {

			switch(behavior){
				case MusicModuleExitBehavior.Normal:
					this.breaking = true;
					ScheduleNextClip();
					break;

				case MusicModuleExitBehavior.Immediate:
					ExitImmediately();
					break;

				case MusicModuleExitBehavior.ImmediateSynced:
					ExitImmediatelySynced();
					break;
			}
		}

		public void ScheduleNextClip() {
			// Not in Loop, or breaking: move on to the next state. Looping without breaking
			// repeats Loop.
			if(this.state != MusicModuleState.Loop || this.breaking) {
				if(breaking && state == MusicModuleState.Intro) {
					// A break during the intro skips Loop and goes to Outro. Past Outro,
					// GetNextEligibleState gives Inactive.
					SetNextState(state+2);
				} else {
					SetNextState(state+1);
				}
			} else {
				SetNextState(this.state);
			}
			MusicModuleClip thisClip = ThisClip;
			MusicModuleClip nextClip = NextClip;
			// Nothing plays and nothing comes next: a module with no clips schedules nothing.
			if(thisClip == null && nextClip.clip == null) {
				return;
			}


			// With no current clip (Inactive), the change happens at the current sample.
			int scheduleAtSample = manager.sync.GetSampleTime();
			if(thisClip != null){
				if(this.breaking) {

					// A break waits only until the next breakpoint. Otherwise the clip plays to
					// its trimmed end.
					scheduleAtSample = thisClip.GetNextBreakpoint(scheduleAtSample);
				} else {
					//If it's about to completely run through a song, 
					//Make it transition through the entire song
					scheduleAtSample = thisClip.endS;
					
				}
			}
			// A clip following itself restarts at startS for a seamless loop. A different clip
			// enters at smoothStartS.
			if(thisClip == nextClip) {
				manager.sync.ScheduleTransition(scheduleAtSample, nextClip.startS, nextClip.clip, FinishClipTransition);
			} else {
				manager.sync.ScheduleTransition(scheduleAtSample, nextClip.smoothStartS, nextClip.clip, FinishClipTransition);
			}
				
		}

		public void ExitImmediately() {
			// Goes straight to the incoming module's start clip at the current sample, with no
			// breakpoint wait.
			SetNextState(MusicModuleState.Inactive);
			MusicModuleClip nextClip = NextClip;
			
			int scheduleAtSample = manager.sync.GetSampleTime();

			
			manager.sync.ScheduleTransition(scheduleAtSample, nextClip.startS, nextClip.clip, FinishClipTransition);
		}

		public void ExitImmediatelySynced() {
			SetNextState(MusicModuleState.Inactive);
			MusicModuleClip thisClip = ThisClip;
			MusicModuleClip nextClip = NextClip;
			
			int scheduleAtSample = manager.sync.GetSampleTime();
			int sampleOffset = scheduleAtSample;
			// Steps back whole loop lengths to keep the relative position. With lastSample 172252
			// and lengthS 168504, 200000 becomes 31496.
			while(nextClip.clip != null && sampleOffset > nextClip.lastSample) {
				sampleOffset-=nextClip.lengthS;
			}
			
			manager.sync.ScheduleTransition(scheduleAtSample, sampleOffset, nextClip.clip, FinishClipTransition);
		}

		public void FinishClipTransition() {
			// This is the callback from sync once a scheduled swap happens, and it chains the next
			// schedule.
			this.state = this.nextState;
			if(this.state == MusicModuleState.Inactive) {
				manager.FinishModuleTransition();
			} else {
				ScheduleNextClip();
			}
		}

		public void FinishModuleTransition(MusicModuleState newState = MusicModuleState.Intro) {
			this.breaking = false;
			// Breaking is cleared first, so the entry clip is scheduled as normal play.
			this.state = GetNextEligibleState(newState);
			ScheduleNextClip();
		}

		public MusicModuleClip GetClipFor(MusicModuleState state) {
			switch (state) {
				case MusicModuleState.Intro:
					return intro;
				case MusicModuleState.Loop:
					return loop;
				case MusicModuleState.Outro:
					return outro;
				default:
					return null;

			}
		}

		public MusicModuleState GetNextEligibleState(MusicModuleState state) {
			// Any state outside Intro..Outro, including Outro + 1, ends the module.
			if(state > MusicModuleState.Outro || state < MusicModuleState.Intro) {
				return MusicModuleState.Inactive;
			}
			// Missing clips are skipped in order. A module with only a loop clip enters at Loop.
			if(state == MusicModuleState.Intro && intro.clip == null) {
				state = MusicModuleState.Loop;
			}
			if(state == MusicModuleState.Loop && loop.clip == null) {
				state = MusicModuleState.Outro;
			}
			if(state == MusicModuleState.Outro && outro.clip == null) {
				state = MusicModuleState.Inactive;
			}
			return state;
		}

		public void SetNextState(MusicModuleState state) {
			this.nextState = GetNextEligibleState(state);
		}
	}

	#endregion
}
