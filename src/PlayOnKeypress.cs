/*
 * Holds a key setting, Keypad9 by default.
 */
using UnityEngine;

public class PlayOnKeypress : MonoBehaviour {
    public KeyCode key = KeyCode.Keypad9;
}
