using UnityEngine;

/// <summary>
/// Start is empty, so this component currently does nothing.
/// </summary>
public class MyVungle : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
}
