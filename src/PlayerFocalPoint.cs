using UnityEngine;

public class PlayerFocalPoint : FocalPoint
{
    static PlayerFocalPoint instance = null;
    public static PlayerFocalPoint Instance
    {
        get
        {
            // The focal point enabled last (each new player's), else one found under the
            // CameraController object. Null while neither exists; SetOffset and ResetOffset throw then.
            if (instance == null && CameraController.Instance != null)
                instance = CameraController.Instance.gameObject.GetComponentInChildren<PlayerFocalPoint>();
            return instance;
        }
    }

    public static Vector3 defaultOffset;
    public static void SetOffset(Vector3 newOffset) { Instance.ShiftOffset(newOffset); }
    public static void ResetOffset() { Instance.ShiftOffset(defaultOffset); }

    public override void OnEnable()
    {
        // Set before registering, so every enable starts at defaultOffset with no leftover shift.
        offset = defaultOffset;
        instance = this;
        base.OnEnable();
    }
}
