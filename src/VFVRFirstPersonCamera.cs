/*
 * At the first LateUpdate notification from the gyro, the object is parented to a neck pivot
 * placed 0.1 below and 0.005 behind it. From then on the gyro rotation is copied onto the pivot,
 * so the head turns around that point.
 */
using UnityEngine;

public class VFVRFirstPersonCamera : MonoBehaviour {
	
	public Vector3 
		neck_pos = 	new Vector3( 0, 0.1f, 0.005f );			//at 0.1m offset from pivot,  at 0.005 offset from center axis

	protected GameObject	neck_go;
	
	void Start () {
		VFGyro.RegisterCallback( this.OnGyroChanged);
	}
	
    void OnDestroy()
    {
        VFGyro.UnRegisterCallback(this.OnGyroChanged);
    }
	
	void OnGyroChanged( int state ) 
	{
		if ( state == VFGyro.inLateUpdate)
		{
			if ( neck_go == null)
			{
				neck_go = new GameObject("neck");
				neck_go.transform.position = transform.position - neck_pos;
				transform.parent = neck_go.transform;
			}
			
			neck_go.transform.rotation = VFGyro.Find().transform.rotation;
		}
	}
	
}
