/*
 * While time runs, shows the renderer only on frames where keypad 0 to 4 went down. It counts how
 * many frames each flash stays visible, logging the count on the next unpaused frame.
 */
using UnityEngine;

public class TestFrame : MonoBehaviour {

	private int visibleFor = 0;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.timeScale != 0f)
		{ 
			if(visibleFor > 0)
			{
			   Debug.Log("Visible for " + visibleFor + " frames.");
			}
			visibleFor = 0;
			bool visible = 
				Input.GetKeyDown(KeyCode.Keypad0) ||
				Input.GetKeyDown(KeyCode.Keypad1) ||
				Input.GetKeyDown(KeyCode.Keypad2) ||
				Input.GetKeyDown(KeyCode.Keypad3) ||
					Input.GetKeyDown(KeyCode.Keypad4);

			GetComponent<Renderer>().enabled = visible;

			if(visible)
			    ++visibleFor;
		}
		else
		{
		// While paused the count keeps rising, so the logged number includes paused frames.
		++visibleFor;
		}
	}
}
