using UnityEngine;

/// <summary>
/// Hovers up and down on a cosine path; the phase comes from the starting x, so enemies at
/// different x are out of step.
/// </summary>
public class FloatAI : Actor {
    [HideInInspector] public float seed;
    private Vector3 zero; //the positional component.
    
    //Hover Settings
    public float magnitude = 5f;
    public float speed = 10f;
    public bool seedIsPosition = true;

    //Methods
    public override void Start () {
        base.Start ();
        //Set up seed parameters
        seed = -transform.position.x;
        zero = transform.position;

        //Prep this thing
        transform.position = zero - new Vector3 (0, Mathf.Cos (seed + speed * Level.RelativeTime) * magnitude);
    }

    public override void UpdateVelocity () {
        //Parametric equation for controlled hovering
        velocity = new Vector3 (0f, Mathf.Sin (seed + speed * Level.RelativeTime) * magnitude * speed);
    }
}
