/*
 * On-screen overlay that shows accelerometer readings and the stored default position, with a Set
 * button that recalibrates it.
 */
using UnityEngine;

public class Logs : MonoBehaviour {
	
	Vector3 defaultPosition = Vector3.zero;
	
	void OnGUI() {
		GUI.Label( new Rect(10, 10, 460, 30), "Acceleration : " + Accelerometer.acceleration );
		GUI.Label( new Rect(10, 40, 460, 30), "Value : " + Accelerometer.value );
		GUI.Label( new Rect(10, 70, 460, 30), "Default : " + defaultPosition );
		if ( GUI.Button( new Rect(100, 200, 240, 40), "Set" ) ) {
			// Stores whatever updateDefaultPosition returns; the next GUI pass shows the new
			// value.
			defaultPosition = Accelerometer.updateDefaultPosition();
		}
	}
	
}
