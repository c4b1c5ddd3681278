using UnityEngine;

/// <summary>
/// The shot's curve: 101 points of a quadratic Bezier from the ball's start to Aim.finalPos. Each
/// point holds world x in its y and world z in its z, as Shoot reads them.
/// </summary>
public class MyBezier : MonoBehaviour {
	public float hSliderValue0;
	public Vector3[] _contain = new Vector3[101];
	private GameObject m_gameManager;
	void Awake(){
		m_gameManager = GameObject.FindGameObjectWithTag ("GM");
	}
	void Update(){
		Vector3 start = m_gameManager.GetComponent<GameManager>().startPos.transform.position;
		Vector3 end = m_gameManager.GetComponent<Aim>().finalPos;
		// The middle control point is pushed sideways by the curve value: 0 keeps the line straight.
		float mid_x = (start.x + end.x) / 2 + hSliderValue0;
		float mid_z = (start.z + end.z) / 2;
		for (int i = 0;i<101;i++){
			float t = i / 100f;
			_contain[i] = new Vector3 (0,
				(1-t)*(1-t)*start.x + 2*(1-t)*t*mid_x + t*t*end.x,
				(1-t)*(1-t)*start.z + 2*(1-t)*t*mid_z + t*t*end.z);
		}
	}
}
