/*
 * Stores a float angle that seventeen private methods overwrite with fixed values: MyEvent_1 sets
 * -15, and each later one adds 1.875, up to 15 at MyEvent_17. Radian reads the last value set.
 * StopAnimation stops the Animator cached in Start, so it needs Start to have run.
 */
using UnityEngine;

public class ForRadianEvent : MonoBehaviour {
	private float _radian;

	private Animator ani;

	void Start () {

		ani = GetComponent<Animator>(); 

	}
	public void StopAnimation(){
			ani.Stop();
	} 
	public float Radian{
		get{ return _radian; }
	}
	
	private void MyEvent_1(){
		_radian = -15;
	}
	private void MyEvent_2(){
		_radian = -13.125f;
	}
	private void MyEvent_3(){
		_radian = -11.25f;
	}
	private void MyEvent_4(){
		_radian = -9.375f;
	}
	private void MyEvent_5(){
		_radian =  -7.5f;
	}
	private void MyEvent_6(){
		_radian =  -5.625f;
	}
	private void MyEvent_7(){
		_radian =  -3.75f;
	}
	private void MyEvent_8(){
		_radian =  -1.875f;
	}
	private void MyEvent_9(){
		// Eight steps of 1.875 after -15 reach 0 here, the midpoint of the 17 values.
		_radian =  0f;
	}
	private void MyEvent_10(){
		_radian =  1.875f;
	}
	private void MyEvent_11(){
		_radian =  3.75f;
	}
	private void MyEvent_12(){
		_radian =  5.625f;
	}
	private void MyEvent_13(){
		_radian =  7.5f;
	}
	private void MyEvent_14(){
		_radian =  9.375f;
	}
	private void MyEvent_15(){
		_radian =  11.25f;
	}
	private void MyEvent_16(){
		_radian =  13.125f;
	}
	private void MyEvent_17(){
		_radian =  15;
	}

}
