using UnityEngine;

public class TestMove : MonoBehaviour {
	
	
	public float speed = 5f;

	// Update is called once per frame
	void Update () 
	{
		Vector3 movement = Vector3.right * speed;
		// Moves right during the first second of each two-second cycle and left during the second.
		if(Time.time % 2f > 1f)
		{
			movement = (-1f) * movement;
		}
		transform.position += movement * Time.deltaTime;
	}
}
