using UnityEngine;
using Tiled2Unity;

/// <summary>
/// Level script. Marks a tiled/tmx map as a level.
/// i.e. Recognized as part of the game's level progression.
/// </summary>
public class Level : MonoBehaviour
{
    public static float startTime;

    // Camera settings.
    public bool lowResCamEnabled = false;
    public float xMin, xMax, yMin, yMax;

    // Lighting.
    public float ambientLight = 1f;
    public float dust = 1f;

    // Music.
    public bool delayMusic = false;

    public static Level loadedLevel { get { return LevelManager.currentLevel; } }
    /// <summary>
    /// Seconds since the last level was enabled. startTime is static and shared by all levels.
    /// </summary>
    public static float RelativeTime { get { return Time.time - startTime; } }

    // ==============================
    // Constants.
    // ==============================

    public Vector2 defaultCamOffset = Vector2.zero;
    public int background = -1;
    public string music = string.Empty;
    private TiledMap tiledMap;

    // ==============================
    // Unity Functions.
    // ==============================

    void Awake() { tiledMap = GetComponent<TiledMap>(); }
    /// <summary>
    /// Each enabled level restarts the shared clock and sets the camera's default offset before
    /// its player spawns.
    /// </summary>
    void OnEnable() { startTime = Time.time; PlayerFocalPoint.defaultOffset = defaultCamOffset; }

    // ==============================
    // Level Utilities.
    // ==============================

    public Rect GetCameraRect()
    {
        int mapWidth = tiledMap.NumTilesWide;
        int mapHeight = tiledMap.NumTilesHigh;

        // Default = box around the outside of the actual level.
        Rect rect = new Rect(1, -1-(mapHeight-2), mapWidth-2, mapHeight-2);

        // Per-level adjustments are added to each edge. A positive value moves that edge right or
        // up.
        rect.xMin += xMin;
        rect.xMax += xMax;
        rect.yMin += yMin;
        rect.yMax += yMax;

        return rect;
    }

    // ==============================
    // Game Settings.
    // ==============================

    public void LoadSettings() {
    }
}
