/*
 * Shows a debug overlay of frame rate, physics step rate and a recent minimum frame rate on
 * TextMesh fields, toggled with F1. Start clears the memory texts and deactivates this object.
 * SetEnabled switches all five texts together, and Update refreshes them only while enabled.
 */
using UnityEngine;

public class PerformanceStats : MonoBehaviour
{
    const float kilobyte = 1024f;
    const float megabyte = kilobyte * kilobyte;

    public TextMesh fpsText;
    public TextMesh memoryText;
    public TextMesh minFpsText;
    public TextMesh maxMemoryText;
    public TextMesh fixedFpsText;

    bool isEnabled;

    float maxMemory;
    /// <summary>
    /// Starts at 200 so the first eligible reading becomes the minimum.
    /// </summary>
    float minFps = 200f;
    float minFpsTime = -1f;

    void Start()
    {
        memoryText.text = string.Empty;
        maxMemoryText.text = string.Empty;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F1))
        {
            SetEnabled(!isEnabled);
        }

        if(isEnabled)
        {
            float fps = MyTime.FPS;

            fpsText.text = "FPS: " + fps.ToString("0.0");

            fixedFpsText.text = "Fixed FPS: " + (1f / Time.fixedDeltaTime).ToString("0");

            // Readings in the first second, while MyTime.isGameStateStable is false, or at 10 FPS
            // or less are ignored.
            if (MyTime.isGameStateStable && Time.time > 1f && fps > 10f)
            {
                // A lower reading replaces the minimum at once; otherwise any reading replaces it
                // after 5 seconds, so the value shown is a recent minimum.
                if (fps < minFps || Time.time > minFpsTime + 5f)
                {
                    minFps = fps;
                    minFpsTime = Time.time;
                    minFpsText.text = "Min FPS: " + minFps.ToString("0.0");
                }
            }
        }
    }

    void SetEnabled(bool isEnabled)
    {
        this.isEnabled = isEnabled;
        fpsText.gameObject.SetActive(isEnabled);
        memoryText.gameObject.SetActive(isEnabled);
        minFpsText.gameObject.SetActive(isEnabled);
        maxMemoryText.gameObject.SetActive(isEnabled);
        fixedFpsText.gameObject.SetActive(isEnabled);
    }

    public static float BytesToMegabytes(uint bytes)
    {
        // Divides by 1024 squared; 1048576 bytes gives 1.
        return bytes / megabyte;
    }

}
