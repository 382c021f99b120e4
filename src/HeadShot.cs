using UnityEngine;

/// <summary>
/// Head-hit marker; only tracks a flag.
/// </summary>
public class HeadShot : MonoBehaviour {
	public bool isDestroy;
	// Use this for initialization
	void Start () {
		isDestroy = false;
	}

	// Update is called once per frame
	void Update () {
	
	}
	
}
