/*
 * Loads camera settings from the current level on Start and keeps the camera inside that level's
 * camera rectangle.
 */
using UnityEngine;

public class PlayerCameraSettings : CameraSettings
{
    protected CameraController controller;

    public override void Awake()
    {
        controller = GetComponent<CameraController>();
        base.Awake();
    }

    void Start()
    {
        // Start runs after Awake, so controller is already set. A level must be loaded here,
        // because currentLevel is null between levels. One constraint is added per edge, with Min
        // blend for the lower edges and Max blend for the upper edges.
        Load(Level.loadedLevel);

        var camRect = Level.loadedLevel.GetCameraRect();
        controller.AddConstraint(new CameraConstraint(camRect.xMin, Com.Axis.XAxis, CameraConstraint.ConstraintBlendMode.Min, 2, true));
        controller.AddConstraint(new CameraConstraint(camRect.xMax, Com.Axis.XAxis, CameraConstraint.ConstraintBlendMode.Max, 2, true));
        controller.AddConstraint(new CameraConstraint(camRect.yMin, Com.Axis.YAxis, CameraConstraint.ConstraintBlendMode.Min, 2, true));
        controller.AddConstraint(new CameraConstraint(camRect.yMax, Com.Axis.YAxis, CameraConstraint.ConstraintBlendMode.Max, 2, true));
    }
}
