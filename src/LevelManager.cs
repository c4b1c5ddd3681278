/*
 * Sets up each level by toggling an 18-entry keeper array, moving the goal between goalPosition
 * entries and the main camera between cameraTrans poses, and raising the Aim speeds on the last
 * levels. Each case changes only what differs from the level before, so a layout is right only
 * when the cases from -1 up to that level ran in order. GameManager does this by calling -1 on
 * reset and then each new level after a goal. Levels outside -1 to 30 change nothing.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public Vector3[] goalPosition;
	public GameObject[] cameraTrans;
	public GameObject[] keeper;
	public GameObject goal;
	private Transform m_camera;
	private Aim m_aim;
	void Awake(){
		m_camera = Camera.main.transform;
		m_aim = GetComponent<Aim>();
	}
	public void GotoNextLevel(int level){
			switch (level) {
			case -1:
			// Requires keeper to hold at least 18 entries; all are hidden, then only keeper 9 is
			// shown for the opening layout.
			for (int i = 0;i<18;i++){
				keeper[i].SetActive(false);
			}
				keeper[9].SetActive(true);
				//camera Trans Position
				m_camera.position = cameraTrans[0].transform.position;
				m_camera.rotation = cameraTrans[0].transform.rotation;
				break;
			case 0:
				// Keeper 9 stays on through level 14; case 15 hides it and case 22 shows it again.
				keeper[9].SetActive(true);
				break;
			case 1:
				keeper[1].SetActive(true);
				keeper[2].SetActive(true);
				break;
			case 2:
				keeper[2].SetActive(false);
				keeper[0].SetActive(true);
				break;
			case 3:
				// Example: after cases -1, 1 and 2 the active set is 9, 1, 0; this case leaves
				// only 9, 3, 5.
				keeper[0].SetActive(false);
				keeper[1].SetActive(false);
				keeper[2].SetActive(false);
				keeper[3].SetActive(true);
				keeper[5].SetActive(true);
				break;
			case 4:
				keeper[3].SetActive(false);
				keeper[5].SetActive(false);
				keeper[0].SetActive(true);
				keeper[4].SetActive(true);
				keeper[6].SetActive(true);
			break;
			case 5:
				keeper[6].SetActive(false);
				keeper[8].SetActive(true);
			break;
			case 6:
				keeper[2].SetActive(false);
				keeper[8].SetActive(false);
				keeper[6].SetActive(true);
			break;
			case 7:
				keeper[3].SetActive(false);
				keeper[4].SetActive(false);
				keeper[5].SetActive(true);
				keeper[7].SetActive(true);
			break;
			case 8:
				keeper[0].SetActive(false);
				keeper[5].SetActive(false);
				keeper[6].SetActive(false);
				keeper[1].SetActive(true);
				keeper[12].SetActive(true);
				keeper[8].SetActive(true);
			break;
			case 9:
				keeper[0].SetActive(false);
				keeper[7].SetActive(false);
				keeper[8].SetActive(false);
				keeper[10].SetActive(true);
				keeper[11].SetActive(true);
			break;
			case 10:
				keeper[1].SetActive(false);
				keeper[8].SetActive(false);
				keeper[12].SetActive(false);
				keeper[14].SetActive(true);
				keeper[16].SetActive(true);
			break;
			case 11:
				keeper[11].SetActive(false);
				keeper[1].SetActive(true);
				keeper[8].SetActive(true);
			break;
			case 12:
				keeper[0].SetActive(true);
			break;
			case 13:
				keeper[4].SetActive(true);
				keeper[8].SetActive(false);
			break;
			case 14:
				keeper[0].SetActive(false);
				keeper[1].SetActive(false);
				keeper[8].SetActive(false);
				keeper[3].SetActive(true);
				keeper[6].SetActive(true);
			break;
			case 15:
				keeper[6].SetActive(false);
				keeper[9].SetActive(false);
				keeper[10].SetActive(false);
				// Levels 15 to 18 use the second goal position and camera pose; case 19 moves both
				// back to index 0, so goalPosition and cameraTrans each need two entries.
				goal.transform.position = goalPosition[1];
				//camera Trans Position
				m_camera.position = cameraTrans[1].transform.position;
				m_camera.rotation = cameraTrans[1].transform.rotation;
			break;
			case 16:
				keeper[8].SetActive(true);
			break;
			case 17:
				keeper[0].SetActive(true);
				keeper[5].SetActive(true);
				keeper[8].SetActive(true);
			break;
			case 18:
				keeper[5].SetActive(false);
				keeper[6].SetActive(false);
				keeper[11].SetActive(true);
			break;
			case 19:
				goal.transform.position = goalPosition[0];
				//camera Trans Position
				m_camera.position = cameraTrans[0].transform.position;
				m_camera.rotation = cameraTrans[0].transform.rotation;
				keeper[4].SetActive(false);
				keeper[1].SetActive(true);
				keeper[15].SetActive(true);
			break;
			case 20:
				keeper[0].SetActive(false);
				keeper[1].SetActive(false);
				keeper[4].SetActive(true);
			break;
			case 21:
				keeper[4].SetActive(false);
				keeper[6].SetActive(true);
			break;
			case 22:
				keeper[6].SetActive(false);
				keeper[9].SetActive(true);
			break;
			case 23:
				keeper[10].SetActive(true);
			break;
			case 24:
				keeper[12].SetActive(true);
			break;
			case 25:
				keeper[13].SetActive(true);
			break;
			case 26:
				// From level 26 the aim markers sweep faster, each level adding 0.05 to both
				// speeds, ending at 0.6 and 0.45 on level 30.
				m_aim.speed_x = 0.4f;
				m_aim.speed_y = 0.25f;
				keeper[14].SetActive(true);
			break;
			case 27:
				m_aim.speed_x = 0.45f;
				m_aim.speed_y = 0.3f;
				keeper[6].SetActive(false);
				keeper[8].SetActive(false);
				keeper[15].SetActive(true);
			break;
			case 28:
				m_aim.speed_x = 0.5f;
				m_aim.speed_y = 0.35f;
				keeper[16].SetActive(true);
			break;
			case 29:
				m_aim.speed_x = 0.55f;
				m_aim.speed_y = 0.4f;
				keeper[17].SetActive(true);
				break;
			case 30:
				m_aim.speed_x = 0.6f;
				m_aim.speed_y = 0.45f;
				break;
			}
	}
}
