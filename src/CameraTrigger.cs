/*
 * When the player enters this trigger, it can switch the camera's level attribute, rotate the
 * player over a number of frames, and move the camera to a given transform's position.
 */
using UnityEngine;

public class CameraTrigger: MonoBehaviour
{
	public int toLevel = 0;
	public Transform cameraTranform;
	public float rotAngle = 0;
	public float frams = 1;

	private void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "Player") 
		{
			// Each action runs only when its field is set: a positive level, a non-zero angle or a
			// non-null transform.
			if(this.toLevel > 0)
			{
				CameraFollow.self.SetCurAttribute(this.toLevel);
			}

			if(this.rotAngle != 0)
			{
				Debug.LogWarning("PlayerCtrl.self.transform.Rotate:"+this.rotAngle);
				PlayerCtrl.self.RotatePlayer(this.rotAngle, this.frams);

			}

			if(this.cameraTranform != null)
			{
				CameraFollow.self.SetCameraPos(cameraTranform.position);
			}

		}
	}
}
