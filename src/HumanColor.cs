/*
 * A pair of colours, skin and hair, describing one human's tint.
 */
using UnityEngine;

public struct HumanColor {
    public Color skin;
    public Color hair;

    public HumanColor(Color skin, Color hair) {
        this.skin = skin;
        this.hair = hair;
    }
}
