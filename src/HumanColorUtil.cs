/*
 * Builds a palette of human skin and hair colours from a texture and hands out entries at random.
 * The palette is filled on first access to HumanColors: column i gives skin from row 0 and hair
 * from row 1. GetRandomWeighted draws indices through a HistoryWeightedRandom created during that
 * fill.
 */
using UnityEngine;

public class HumanColorUtil : Singleton<HumanColorUtil> {
    static HumanColor[] humanColors;
    public Texture2D texture;
    static HistoryWeightedRandom history;

    public static HumanColor[] HumanColors {
        get {
            if (humanColors == null) {
                InitializeColors();
            }
            return humanColors;
        }
    }

    public static void InitializeColors() {
        humanColors = new HumanColor[Instance.texture.width];
        history = new HistoryWeightedRandom(humanColors.Length, 0.25f, 1f);
        for (int i = 0; i < humanColors.Length; i++) {
			humanColors [i] = new HumanColor (Instance.texture.GetPixel (i, 0), Instance.texture.GetPixel (i,1));
        }
    }

    public enum Element {
        Skin,
        Hair
    }

    public static HumanColor GetRandom() {
        return HumanColors[UnityEngine.Random.Range(0, HumanColors.Length)];
    }

    /// <summary>
    /// history is only created by InitializeColors, so HumanColors must have been read, or
    /// InitializeColors called, before this runs.
    /// </summary>
    public static HumanColor GetRandomWeighted() {
        return HumanColors[history.GetRandomIndex()];
    }

    /// <summary>
    /// An index of -1 picks a random palette entry; any other index is used as given.
    /// </summary>
    public static Color GetColor(Element element, int index = -1) {
        if (index == -1) {
            index = UnityEngine.Random.Range(0, HumanColors.Length);
        }
        switch (element) {
            case Element.Hair:
                return HumanColors[index].hair;
            case Element.Skin:
                return HumanColors[index].skin;
        }
        return default(Color);
    }

    public class ColorRange {
        Color[,] colors;

        public ColorRange(Color color00, Color color01, Color color10, Color color11) {
            colors = new Color[2, 2];
            colors[0, 0] = color00;
            colors[0, 1] = color01;
            colors[1, 0] = color10;
            colors[1, 1] = color11;
        }

        /// <summary>
        /// y blends within each row first, then x blends between the rows. Lerp(0, 0) gives color00
        /// and Lerp(1, 1) gives color11.
        /// </summary>
        public Color Lerp(float x, float y) {
            return Color.Lerp(Color.Lerp(colors[0, 0], colors[0, 1], y), Color.Lerp(colors[1, 0], colors[1, 1], y), x);
        }
    }
}
