// Stand-in for NGUI's widgets (global namespace, as the scripts use them): no registry serves NGUI.
// Only the members that the scripts and the start call; the tweens record which way they last played.
using System;
using UnityEngine;

public class UISlider : MonoBehaviour {
	float _value;
	public float value {
		get { return _value; }
		set { _value = Math.Clamp(value, 0f, 1f); }
	}
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UITweener : MonoBehaviour {
	// True once played forward (shown), false once played in reverse (hidden).
	public bool forward;
	public void PlayForward(){ forward = true; }
	public void PlayReverse(){ forward = false; }
}

public class TweenScale : UITweener { }

public class TweenPosition : UITweener { }
