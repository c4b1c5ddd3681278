/*
 * Resets the Aim component for a new shot: X button back, kick button hidden, markers at their
 * start positions, stage flags cleared, strength slider zeroed.
 */
using UnityEngine;

public class Restart : MonoBehaviour {

	Aim _aim;
	GameObject _button_x;
	GameObject _button_kick;
	void Awake(){
		_aim = GetComponent<Aim> ();
	}
	public void restart(){
		_aim.kick_button.SetActive (false);
		_aim.x_button.SetActive (true);
		_aim.aim_x.transform.localPosition = _aim.startPos_x;
		_aim.aim_y.transform.localPosition = _aim.startPos_y;
		_aim.isX = false;
		_aim.isY = false;
		_aim.isZ = false;
		_aim.isRadian = false;
		_aim.strength.GetComponent<UISlider> ().value = 0;
	}
}
