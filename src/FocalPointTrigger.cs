/*
 * Turns the sibling FocalPoint on only while a 2D trigger collider keeps overlapping, and off at
 * startup, on exit and whenever this component is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(FocalPoint))]
public class FocalPointTrigger : MonoBehaviour
{
    private FocalPoint focalPoint;

    void Awake()
    {
        focalPoint = GetComponent<FocalPoint>();
        focalPoint.enabled = false;
    }

	void OnDisable () { focalPoint.enabled = false; }
	void OnTriggerStay2D() { focalPoint.enabled = true; }
    void OnTriggerExit2D() { focalPoint.enabled = false; }
}
