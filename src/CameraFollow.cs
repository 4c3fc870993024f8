using UnityEngine;

// The follow camera: its level, position and fall target, as the camera triggers set them.
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow self;

    public bool isSpline;
    public int curLevel;
    public Transform fallTarget;

    void Awake()
    {
        self = this;
    }

    public void SetCurAttribute(int level)
    {
        curLevel = level;
    }

    public void SetCameraPos(Vector3 pos)
    {
        transform.position = pos;
    }

    public void setFallTarget(Transform target)
    {
        fallTarget = target;
    }
}
