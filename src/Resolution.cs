using UnityEngine;

/// <summary>
/// This name hides UnityEngine.Resolution here; qualify it when you need that struct.
/// </summary>
public class Resolution : MonoBehaviour {

	// Use this for initialization
	void Start () {

    }
    	
	// Update is called once per frame
	void Update () {

    }
}
