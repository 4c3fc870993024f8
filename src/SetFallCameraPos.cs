/*
 * When the player enters this trigger, it hands fallTarget to the camera.
 */
using UnityEngine;

public class SetFallCameraPos : MonoBehaviour
{
	public Transform fallTarget;
	private void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "Player") 
		{
			CameraFollow.self.setFallTarget(this.fallTarget);
		}
	}
}
