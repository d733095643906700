// Stand-in for the iTween tween asset: MoveTo along one axis with linear or easeOutBounce
// easing, stepped each frame on scaled time by a component on the moved object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeOutBounce }

	int axis;
	float from, to, time, elapsed;
	EaseType easeType;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	// Objects have no parents here, so "islocal" moves the same position.
	public static void MoveTo (GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween> ();
		tween.axis = args.ContainsKey ("x") ? 0 : args.ContainsKey ("y") ? 1 : 2;
		tween.from = target.transform.position [tween.axis];
		tween.to = Convert.ToSingle (args ["xyz" [tween.axis].ToString ()]);
		tween.time = Convert.ToSingle (args ["time"]);
		tween.easeType = (EaseType)args ["easetype"];
	}

	void Update () {
		elapsed = Math.Min (elapsed + Time.deltaTime, time);
		float t = elapsed / time;
		Vector3 position = transform.position;
		position [axis] = from + (to - from) * (easeType == EaseType.easeOutBounce && t < 1 ? Bounce (t) : t);
		transform.position = position;
		enabled = elapsed < time;
	}

	// A drop, then three bounces, each a quarter the height of the one before.
	static float Bounce (float t) {
		const float k = 7.5625f;
		if (t < 1 / 2.75f)
			return k * t * t;
		if (t < 2 / 2.75f)
			return k * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f)
			return k * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return k * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}
}
