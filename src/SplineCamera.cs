/*
 * While the camera is in spline mode, this moves it along a spline path and keeps it aimed at a
 * target.
 */
using UnityEngine;

public class SplineCamera : MonoBehaviour
{
    public SplineController splineCtrl;
    public GameObject lookAt;

    float curTime = 0f;
    void OnEnable()
    {
        curTime = 0;
        // Each enable restarts the path from time zero.
        splineCtrl.Setup(true);
    }
    void Update()
    {
        if (CameraFollow.self.isSpline == false)
            return;
        // The time advances 0.1 per second and wraps at 2, so one full loop takes 20 seconds.
        curTime += Time.deltaTime * 0.1f;
        if (curTime > 2f)
            curTime -= 2f;
        Vector3 camPos = splineCtrl.getPointAtTime(curTime);

        CameraFollow.self.SetCameraPos(camPos);
        CameraFollow.self.transform.LookAt(lookAt.transform.position);
    
    }

    private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "CameraEdge") 
		{
			
		}   
	}
    

}
