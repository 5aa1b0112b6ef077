using UnityEngine;

/// Basically, anything you write in this script will execute at runtime AND in the editor, since it has the [ExecuteInEditMode] attribute.
/// This means you don't have to run the play mode in order to see effects inside the editor.

[ExecuteInEditMode]
public class RuntimeScript : MonoBehaviour {
	public bool runMe;
	
	// Update is called once per frame
	void Update () {
		// Runs every frame in edit mode too, but only while runMe is ticked.
		if (runMe) {
			DoStuff();
		}
	}
	
	void DoStuff () {
	}
}
