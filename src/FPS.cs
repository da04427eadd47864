using UnityEngine;

public class FPS : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Set once when this component starts. The value then holds for the whole application.
		Application.targetFrameRate = 60;	
	}
}
