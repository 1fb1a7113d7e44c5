using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Graphic raycaster that uses a chosen camera as its event camera.
/// </summary>
public class RTGraphicRaycaster : UnityEngine.UI.GraphicRaycaster {
	public Camera raycastCamera;

	/// <summary>
	/// UI hits are worked out through raycastCamera, so it must be assigned.
	/// </summary>
	public override Camera eventCamera
	{
		get { return raycastCamera; }
	}
}
