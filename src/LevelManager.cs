/*
 * Switches between numbered levels and cutscenes by activating and deactivating their objects, and
 * tracks the active one in static indices where -1 means none. Each switch runs as a coroutine.
 * UnloadAll fades the audio out, plays the transition in and tears down the old content. The new
 * level or cutscene is then activated while the game is paused, and the game is saved. Play
 * resumes once the frame rate settles. The static loading flag makes a switch request that arrives
 * during a load return without effect.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelManager : Manager<LevelManager>
{
    private const float transitionTime = 0.25f;
    /// <summary>
    /// Level indices run from 0 to 17, and FinishLevel wraps past the last one to cutscene 0.
    /// </summary>
    private const int levelCount = 18;

    // ==============================
    // Navigation.
    // ==============================

    public static int levelIndex;
    public static Level currentLevel = null;
    public static bool isLastLevel { get { return levelIndex == levelCount - 1; } }

    public static int backgroundIndex = -1;
    public static int cutsceneIndex = -1;
    public static bool isCutscene { get { return cutsceneIndex != -1; } }

    /// <summary>
    /// A negative index only clears currentLevel. Otherwise the method loads per-level state,
    /// resets the phase, schedules music, and activates the level and its background. A smooth load
    /// uses the normal music exit unless the level delays its music. A non-smooth load always
    /// switches the music immediately and in sync.
    /// </summary>
    private static void SetLevelIndex(int index, bool isSmooth = true) {
        levelIndex = index;

        if (index < 0) {
            currentLevel = null;
        } else {
            currentLevel = Levels[index].GetComponent<Level>();
            
			Global.LoadWeaponState(levelIndex);
			
            LevelStats.StartLevel(levelIndex);
			
            Phase.currentPhase = 0;

            if (isSmooth) {
                if (!currentLevel.delayMusic)
                    MusicManager.Instance.ScheduleModuleChange(currentLevel.music,
                        MusicManager.MusicModuleExitBehavior.Normal);
            } else {
                MusicManager.Instance.ScheduleModuleChange(currentLevel.music,
                    MusicManager.MusicModuleExitBehavior.ImmediateSynced);
            }
            
            currentLevel.gameObject.SetActive(true);
            ChangeBackground(currentLevel.background);
        }
    }

    public static void FinishLevel()
    {
		if (loading)
		{
			return;
		}

        // Example: finishing level 17 gives index 18, which equals levelCount, so cutscene 0
        // loads. If LevelStats returns a loadIndex other than -1, that cutscene loads instead.
        bool isCutscene = false;
        int index = levelIndex + 1;

        if (index == levelCount) { isCutscene = true; index = 0; }

		int loadIndex;
		
		LevelStats.FinishLevel(out loadIndex);

		if (loadIndex != -1)
        { isCutscene = true; index = loadIndex; }

		if (isCutscene)
		{
			Instance.StartCoroutine(Instance.LoadCutscene(index));
		}
		else
		{
			Instance.StartCoroutine(Instance.LoadLevel(index));
		}
    }

    public static void ChangeLevel(int levelIndex) {
        Instance.StartCoroutine(Instance.LoadLevel(levelIndex, false));
    }

    public static void RestartLevel() {
        Instance.StartCoroutine(Instance.LoadLevel(levelIndex, false));
    }

    /// <summary>
    /// Hides the previous background before showing the new one. Passing -1 hides the background,
    /// and repeating the current index does nothing.
    /// </summary>
    public static void ChangeBackground(int index) {
        if (backgroundIndex != index) {
            if (backgroundIndex != -1) {
                Backgrounds[backgroundIndex].SetActive(false);
            }

            if (index != -1)
                Backgrounds[index].SetActive(true);

            backgroundIndex = index;
        }
    }

    public static void ChangeCutscene(int index)
    {
        Instance.StartCoroutine(Instance.LoadCutscene(index));
    }

    // ==============================
    // Resources.
    // ==============================

    public static GameObject[] Levels { get { return Instance.levels; } }
    public static GameObject[] Backgrounds { get { return Instance.backgrounds; } }
    public static GameObject[] Cutscenes { get { return Instance.cutscenes; } }
    public GameObject[] levels, backgrounds, cutscenes;

    // ==============================
    // Asynchronous Loading
    // ==============================

    public static bool loading;

    public IEnumerator LoadLevel(int newLevelIndex, bool isSmooth = true)
    {
        // The loading flag is checked only on entry. UnloadAll sets and clears it, and it is then
        // set again for the load phase.
        if (loading) { yield break; }

        MyTime.MarkAsUnstable();

        Global.Unpause();
        yield return StartCoroutine(UnloadAll());
        loading = true;
        // Activation, the menu change and the save all happen while paused. The game unpauses and
        // fades back in only after WaitForStability.
        Global.Pause();
        
		SetLevelIndex(newLevelIndex, isSmooth);
        
		MELTENEXMenu.MenuManager.ChangeMenu(MELTENEXMenu.MenuLabel.Game, false);

        GameSave.Save();

        yield return StartCoroutine(WaitForStability());

        Global.Unpause();
        loading = false;
        MyTime.MarkAsStable();

        StartCoroutine(AudioHandler.GameVolume.FadeIn(transitionTime, true));
        StartCoroutine(LevelTransition.TransitionOut(transitionTime));
    }

    public IEnumerator LoadCutscene(int index)
    {
        if (loading) { yield break; }

        MyTime.MarkAsUnstable();

        Global.Unpause();
        yield return StartCoroutine(UnloadAll());
        loading = true;
        Global.Pause();

        cutscenes[index].SetActive(true);
        cutsceneIndex = index;

        // Entering a cutscene switches to music module 0 immediately. Cutscene 0 shows the empty
        // menu, and every other cutscene shows the epilogue menu.
        MusicManager.Instance.ScheduleModuleChange(0,
            MusicManager.MusicModuleExitBehavior.Immediate);
        
        if (index == 0) {
            MELTENEXMenu.MenuManager.ChangeMenu(MELTENEXMenu.MenuLabel.Empty, false);
        } else {
            MELTENEXMenu.MenuManager.ChangeMenu(MELTENEXMenu.MenuLabel.Epilogue, false);
        }

        GameSave.Save();

        yield return StartCoroutine(WaitForStability());

        Global.Unpause();
        loading = false;
        MyTime.MarkAsStable();

        StartCoroutine(AudioHandler.GameVolume.FadeIn(transitionTime, true));
        StartCoroutine(LevelTransition.TransitionOut(transitionTime));
    }

    private IEnumerator UnloadAll()
    {
        MyTime.MarkAsUnstable();
        loading = true;
        StartCoroutine(AudioHandler.GameVolume.FadeOut(transitionTime, true));
        // Teardown waits for the transition in to finish, so the old content disappears behind it.
        // The audio fade runs alongside and is not awaited.
        yield return StartCoroutine(LevelTransition.TransitionIn(transitionTime));

        ObjectManager.CleanUpObjects();
        ChangeBackground(-1);

        // UnloadLevel calls SetLevelIndex(-1), so levelIndex is -1 afterwards until the next load
        // sets it.
        if (levelIndex != -1) UnloadLevel();
        if (cutsceneIndex != -1) UnloadCutscene();

        Phase.currentPhase = 0;

        yield return new WaitForEndOfFrame();
        GC.Collect();

        loading = false;
        MyTime.MarkAsStable();
    }

    private void UnloadLevel() {
        currentLevel.gameObject.SetActive(false);
        SetLevelIndex(-1);
    }

    private void UnloadCutscene()
    {
        cutscenes[cutsceneIndex].SetActive(false);
        cutsceneIndex = -1;
    }

    /// <summary>
    /// Waits for a few frames of stable frame-rate.
    /// i.e. No significant chunks of loading happening on repeat frames.
    /// </summary>
    private IEnumerator WaitForStability() {
        // Runs one fixed step at normal time scale, then freezes time and samples
        // unscaledDeltaTime in batches of five frames.
        Time.timeScale = 1;

        // Load the factory while in freeze-frame to avoid null-reference.
        yield return new WaitForFixedUpdate();

        Time.timeScale = 0;
        float endTime = Time.unscaledTime + 2;

		int timesChecked = 0;
        float MaxDeltaTime;
        // Repeats while the slowest of the five frames took longer than 0.05 seconds. It stops
        // once two unscaled seconds have passed since the freeze.
        do {
            timesChecked++;
            MaxDeltaTime = 0;
            for (int i = 0; i < 5; i++) {
                MaxDeltaTime = Mathf.Max(MaxDeltaTime, Time.unscaledDeltaTime);
                yield return null;
            }
        } while (MaxDeltaTime > 0.05f
            && Time.unscaledTime < endTime); // Don't wait for stability for too long.
    }

    // ==============================
    // Unity Functions.
    // ==============================

    void Start() { LoadFirstLevel(); }

    /// <summary>
    /// Activates level 0 at once, with no transition or unload, so the first level is present from
    /// Start without a fade.
    /// </summary>
    public void LoadFirstLevel() {
        MyTime.MarkAsUnstable();
        loading = true;
        SetLevelIndex(0, false);
        loading = false;
        MyTime.MarkAsStable();
    }
}
