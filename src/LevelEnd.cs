/*
 * Entering any 2D trigger finishes the current level through LevelManager.
 */
using UnityEngine;

public class LevelEnd : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D hit) {
        LevelManager.FinishLevel();
    }
}
