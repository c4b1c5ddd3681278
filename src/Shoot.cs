/*
 * Flies the kicked ball while GameManager.isComing and isGetKey hold. It applies one upward force,
 * then steps x and z along MyBezier's points while height stays with physics, and spins the ball
 * constantly.
 */
using UnityEngine;

public class Shoot : MonoBehaviour {
		
		Transform m_transform;
		Rigidbody m_rigid;
		private float timer;
		private bool isTurn;
		private GameObject m_gameManager;
		public float endTimer = 0.05f;
		MyBezier _myBezier;
		public bool isGetKey;
		private bool isForce;
		ConstantForce _constForce;


	private int pointIndex=1;
	private float endtimer = 0.01f;
	void Awake(){
				m_transform = GetComponent<Transform> ();
				m_rigid = GetComponent<Rigidbody> ();
				m_gameManager = GameObject.FindGameObjectWithTag ("GM");
				_myBezier = Camera.main.GetComponent<MyBezier> ();
				_constForce = GetComponent<ConstantForce> ();
				// Every ball gets a steady upward force of 8 from Awake on.
				_constForce.force = new Vector3 (0, 8, 0);
				
		}
		void FixedUpdate(){
			if(m_gameManager.GetComponent<GameManager>().isComing){
		timer+=Time.deltaTime;
				if (isGetKey){
						isTurn = true;

					if (!isForce){
						// Added once per kick, guarded by isForce: a finalPos.y of 1 gives 20 + 25
						// = 45.
						m_rigid.AddForce(new Vector3 (0,
					              m_gameManager.GetComponent<Aim>().finalPos.y*20+25,
					              0));
							isForce = true;
					}

					timer+=Time.deltaTime;
					// Uses points 1 to 100, so _contain needs at least 101 entries; a point's y
					// becomes the ball's x.
					if (timer>=endtimer && pointIndex<101){
						m_transform.position = 
							new Vector3 (_myBezier._contain[pointIndex].y,
						             transform.position.y,
						             _myBezier._contain[pointIndex].z); 
						pointIndex++;
						timer = 0;
					}
				}
				if (isTurn){
						TurnOff();
				}
			}
		}
		protected void TurnOff(){
				m_transform.Rotate(Vector3.up*Time.deltaTime*500);
		}
	

}
