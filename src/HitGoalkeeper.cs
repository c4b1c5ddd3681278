/*
 * Judges each kick from the ball: while Shoot.isGetKey is set, the first collision or trigger
 * other than the ground sets goodShot or badShot on the GM-tagged GameManager. It also sets isMiss
 * or isShootGoalPost to pick Failed's sound. isHaveCollider latches that first result. If 3 s pass
 * after the kick while this ball still exists, it counts as a miss.
 */
using UnityEngine;

public class HitGoalkeeper : MonoBehaviour {
		Collider m_collider;

		public bool isHaveCollider;
		private GameObject m_gameManager;

		private float m_timer;
		private bool StayBugPos;

		public bool isShootGoalPost;
		public bool isMiss;
	void Awake(){
				m_collider = GetComponent<Collider> ();
				m_gameManager = GameObject.FindGameObjectWithTag ("GM");

		}
		void Update(){
			if (GetComponent<Shoot> ().isGetKey) {
				StayBugPos = true;
			}
			if (StayBugPos) {
				
				m_timer += Time.deltaTime;
			}
			// Clearing isGetKey stops StayBugPos from being set again, so this fires once per
			// kick.
			if (StayBugPos && m_timer >= 3f) {
				StayBugPos = false;
			GetComponent<Shoot>().isGetKey = false;
					m_gameManager.GetComponent<GameManager> ().badShot = true;
					isMiss = true;
			}
		}
		void OnCollisionEnter(Collision other){
				
				if (GetComponent<Shoot>().isGetKey && isHaveCollider == false) {
					isHaveCollider = true;
					switch (other.collider.tag) {
					case "Goalkeeper":
						// Failed checks isShootGoalPost first, so a keeper hit plays the goal-post
						// sound despite isMiss.
						isShootGoalPost = true;
						GetComponent<Shoot> ().isGetKey = false;
						m_gameManager.GetComponent<GameManager> ().badShot = true;
						isMiss = true;
						break;
					case "Goalpost":
						isShootGoalPost = true;
						GetComponent<Shoot> ().isGetKey = false;
						m_gameManager.GetComponent<GameManager> ().badShot = true;
						break;
					case "Wall":
						
						GetComponent<Shoot> ().isGetKey = false;
						m_gameManager.GetComponent<GameManager> ().badShot = true;
						isMiss = true;
						break;
					case "Ground":
						// A bounce on the ground decides nothing, so the latch reopens for the
						// next contact.
						isHaveCollider = false;
						break;
				}
						

				}
}
		void OnTriggerEnter(Collider other){
				
				if (GetComponent<Shoot>().isGetKey && isHaveCollider == false) {
					isHaveCollider = true;
					switch (other.tag) {
						case "Net":
							m_gameManager.GetComponent<GameManager> ().goodShot = true;
							m_collider.material.bounciness = 0.1f;
							m_collider.material.dynamicFriction = 100000f;
							break;
						case "Wall":
							m_gameManager.GetComponent<GameManager> ().badShot = true;
							isMiss = true;
							break;
						case "Point":
							m_gameManager.GetComponent<GameManager> ().isShootPoint = true;
							m_gameManager.GetComponent<GameManager> ().goodShot = true;
									
							break;
				}
						
				}

		}

}
