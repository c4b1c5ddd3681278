/*
 * Slides a keeper along its local x by speed_x each frame while isMoving, and on a ball hit tips
 * its parent 90 degrees about x for 0.5 s.
 */
using UnityEngine;

public class GoalkeeperMoving : MonoBehaviour {
	Transform m_transform;
	public float speed_x;
	private float timer;
	private bool isTurnedDown;
	private bool isDead;
	public bool isMoving;
	private Vector3 startPos_x;
	void Start () {
		m_transform = GetComponent<Transform> ();
		startPos_x = m_transform.localPosition;
	}
	void Update () {
	
		if (isTurnedDown){
			TurnDownForPerson();
		}
		if (isMoving) {
						m_transform.Translate(speed_x,0,0);
						// Reversing at 8.5 units either side keeps it roughly within that range of
						// its starting x; speed_x is a per-frame step, not scaled by time.
						if (m_transform.localPosition.x - startPos_x.x >= 8.5f || m_transform.localPosition.x - startPos_x.x <= -8.5f){
								speed_x = -speed_x;
						}
		}
	}
	void OnCollisionEnter(Collision other){
		if (other.collider.tag == "Ball"){
			isDead = true;
			// isTurnedDown lets the parent tip over only once; TurnDownForPerson stands it back
			// up after 0.5 s.
			if (isDead && !isTurnedDown){
				isTurnedDown = true;
				m_transform.parent.transform.Rotate(90,0,0);
			}
		}
	}
	void TurnDownForPerson(){
		timer+=Time.deltaTime;
		if (timer>=0.5f){
				m_transform.parent.transform.Rotate(-90,0,0);
				isTurnedDown = false;
				timer = 0;
				isDead = false;
		}
	}
}
