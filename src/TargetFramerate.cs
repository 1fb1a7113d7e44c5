using UnityEngine;

public class TargetFramerate : MonoBehaviour {
	public int targetFramerate = 60;

	public float timeScale = 1f;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = targetFramerate;
		Time.timeScale = timeScale;
	}
	
	/// <summary>
	/// Reapplies on inspector edits so changes take effect during play. A time scale of 0 pauses.
	/// </summary>
	void OnValidate()
	{
		Application.targetFrameRate = targetFramerate;
		Time.timeScale = timeScale;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
