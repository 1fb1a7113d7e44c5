/// <summary>
/// Groups the level sequence into worlds. The static constructor fills levelIndex with each world's
/// first level as a running sum of worldLength; for example, Caves starts at 4 + 3 = 7. Index then
/// adds an offset within that world.
/// </summary>
public static class LevelUtil {

    public enum World { Intro, Sewer, Caves, Subway, Boss, Epilogue };
    public static readonly int[] worldLength = new int[] { 4, 3, 4, 4, 3, 1 };
    public static readonly int[] levelIndex; static LevelUtil() {
        levelIndex = new int[worldLength.Length];
        int count = 0;
        for (int i = 0; i < worldLength.Length; i++) {
            levelIndex[i] = count;
            count += worldLength[i];
        }
    }

    public static int Index(World world, int index = 0) { return levelIndex[(int) world] + index; }
    public static bool Contains(World world, int index) { return index < worldLength[(int) world]; }
}
