using UnityEngine;

/// <summary>
/// Empty behaviour with no state and no per-frame work.
/// </summary>
public class ExtraEnemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
