using UnityEngine;

public class CameraRotate : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Spins about its own up axis by 0.1 per second of game time, whatever the frame rate.
        transform.RotateAroundLocal(transform.up, Time.deltaTime * 0.1f);

    }
}
