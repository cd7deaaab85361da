/*
 * Main registers the assigned camera in MasterDB's shared dictionary as "MainCamera".
 */
using UnityEngine;

public class Config:MonoBehaviour {
	public GameObject mainCameraObject;

	void Main() {
		DontDestroyOnLoad (this);
		MasterDB.get.data.Add ("MainCamera", mainCameraObject);
	}
		
}
