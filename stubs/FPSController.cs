// Stand-ins for the first-person controller asset's input and player components: only the
// fields that GamePlayUi touches.
using UnityEngine;

public class InputControl : MonoBehaviour {
	public bool sprintHold, selectNextPress, selectGrenPress, grenadeHold, reloadPress, crouchHold, zoomHold;
}

public class FPSPlayer : MonoBehaviour {
	public float hitPoints;
}
