/*
 * On each LateUpdate gyro notification, copies the gyro rotation to lookatgo and turns target to
 * match only its yaw. It then places this camera distance units behind lookatgo, facing it.
 */
using UnityEngine;

public class VFVRThirdPersonCamera : MonoBehaviour {
	
	public Transform target;
	public GameObject lookatgo;
	
	public float distance = 2.0f; 

	void Start () {
		VFGyro.RegisterCallback(this.OnGyroChanged);
	}
	
	void OnDestroy()
	{
		VFGyro.UnRegisterCallback(this.OnGyroChanged);
	}
	
	void OnGyroChanged( int states ) 
	{
		if (states == VFGyro.inLateUpdate)
		{
			lookatgo.transform.rotation = VFGyro.Find().transform.rotation;
			
			//make the target constraits by yaw
			Vector3 v = new Vector3(0, lookatgo.transform.eulerAngles.y, 0);
			target.eulerAngles = v;
			
			//offset the camera by arm's length distance
			Vector3 camerapos = lookatgo.transform.position - lookatgo.transform.forward * distance;
			transform.position = camerapos;
			transform.LookAt(lookatgo.transform);
		}
	}
	
}
