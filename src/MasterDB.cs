/*
 * Shares one string-keyed object dictionary through the static get, which Awake sets; before that,
 * get is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterDB:MonoBehaviour {
	public Dictionary<string, object> data = new Dictionary<string, object> ();
	public static MasterDB get = null;

	void Awake () {
		DontDestroyOnLoad (this);
		get = this;
	}
}
