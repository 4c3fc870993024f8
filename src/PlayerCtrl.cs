using UnityEngine;

// The player: turns about its up axis when a camera trigger asks.
public class PlayerCtrl : MonoBehaviour
{
    public static PlayerCtrl self;

    float rotStep;   // degrees per frame
    float rotFrames; // frames of the turn still to come

    void Awake()
    {
        self = this;
    }

    public void RotatePlayer(float angle, float frames)
    {
        rotStep = angle / frames;
        rotFrames = frames;
    }

    void Update()
    {
        if (rotFrames <= 0)
            return;
        // A part frame at the end takes its part of a step.
        float part = rotFrames < 1 ? rotFrames : 1;
        transform.Rotate(Vector3.up, rotStep * part);
        rotFrames -= part;
    }
}
