/*
 * Drives each shot's outcome: the ball's collision code raises badShot, goodShot or isShootPoint,
 * and Update polls them each frame. Failed and Success run every frame on the shared timer until
 * 0.5 s or 1 s pass, then spawn a new ball and reset aiming through Restart. With one life left, a
 * bad shot instead leads to Gameover after 1 s.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Shoot moves the ball only while this is true; StopOnclick clears it and sets timeScale to 0
	/// to pause.
	/// </summary>
	public bool isComing = false;
	GameObject theball;

	public GameObject ball;
	public GameObject startPos;
	private float timer;
	/// <summary>
	/// At 1 the next bad shot ends the game; ShowLife shows life - 1 icons, so a value of 4 shows
	/// all three.
	/// </summary>
	private int life = 1;
	public int Life{
		set{ life = value; }
	}
	private int scorePoint;

	private int level;
	public int Level{
		get{ return level; }
	}
	public TweenScale Goal_label;
	public TweenScale Miss_label;
	public TweenScale BonusKick_label;
	public TweenPosition Gameover_label;

	public AudioSource _audioSource;
	public AudioClip Goal_chip;
	public AudioClip HitGoalPost_chip;
	public AudioClip HitMiss_chip;
	public AudioClip HitScorePoint_chip;
	public AudioClip Kick_chip;
	public AudioClip Start_chip;

	public GameObject life_0;
	public GameObject life_1;
	public GameObject life_2;

	public UILabel sp_ui;

	public TweenPosition menuTweenPosition;
	public GameObject gameUI;
	public TweenPosition ContinueTweenPosition;
	public GameObject gameoverUI;

	public UILabel currentScore_Label;
	public UILabel historyScore_Label;

	public bool goodShot;
	public bool badShot;

	private float overtimer;
	private bool isOver;
	public bool isShootPoint;
	void Awake(){
		theball = GameObject.FindGameObjectWithTag ("Ball");
		isComing = true;
		levelManager = GetComponent<LevelManager> ();
	}
	void Update () {
		if (badShot) {
				// With one life left no new ball is spawned; isOver starts the 1 s wait below.
				if (life<=1){
						isOver = true;
						badShot = false;
						Gameover_label.PlayForward();
				}
				else{
						Failed ();
				}
		} else if (goodShot) {
			Success();
		}
		if (isOver){
			overtimer+=Time.deltaTime;
			if (overtimer>=1f){
				overtimer = 0;
				isOver = false;
				Gameover();
			}
		}
	}
	public void PlayOnclick(){
		_audioSource.Stop ();
		menuTweenPosition.PlayForward ();
		gameUI.SetActive (true);
		isComing = true;
		_audioSource.PlayOneShot (Start_chip);
	}
	public void ContinueOnclick(){
		_audioSource.Stop ();
		Time.timeScale = 1;
		isComing = true;
		ContinueTweenPosition.PlayReverse ();
		gameUI.SetActive (true);
	}
	public void ExitOnclick(){
		Application.Quit();
	}
	public void StopOnclick(){
		_audioSource.Play ();
		gameUI.SetActive (false);
		Time.timeScale = 0;
		isComing = false;
		ContinueTweenPosition.PlayForward ();
	}
	private void ShowLife(int currentLife){
			// Values outside 1 to 4 leave the icons unchanged.
			switch (currentLife) {
			case 1:
				life_0.SetActive(false);
				life_1.SetActive(false);
				life_2.SetActive(false);
				break;
			case 2:
				life_0.SetActive(true);
				life_1.SetActive(false);
				life_2.SetActive(false);
				break;
			case 3:
				life_0.SetActive(true);
				life_1.SetActive(true);
				life_2.SetActive(false);
				break;
			case 4:
				life_0.SetActive(true);
				life_1.SetActive(true);
				life_2.SetActive(true);
				break;
			}
	}

	public void Menu(){
		Time.timeScale = 1;
		Application.LoadLevel (0);
		_audioSource.Play ();
	}
	public void PlayAgainOnclick(){
		Destroy (theball);
		CreateNewBall ();
		level = 0;
		scorePoint = 0;
		sp_ui.text = scorePoint.ToString ();
		// Hides all 18 keepers, shows keeper 9 and returns the camera to its first pose.
		levelManager.GotoNextLevel (-1);
		GetComponent<Restart> ().restart ();
		Time.timeScale = 1;
		Gameover_label.PlayReverse ();
		gameoverUI.SetActive (false);
		gameUI.SetActive (true);
	}

	private void Failed(){
		// Each sound plays once because its flag is cleared straight away, while later frames only
		// advance timer.
		if (theball.GetComponent<HitGoalkeeper> ().isShootGoalPost) {

			_audioSource.PlayOneShot(HitGoalPost_chip);
			theball.GetComponent<HitGoalkeeper> ().isShootGoalPost = false;
			theball.GetComponent<Shoot>().isGetKey = false;
			Miss_label.PlayForward();
		}
		else if (theball.GetComponent<HitGoalkeeper> ().isMiss) {

			_audioSource.PlayOneShot(HitMiss_chip);
			theball.GetComponent<HitGoalkeeper> ().isMiss = false;
			theball.GetComponent<Shoot>().isGetKey = false;
			Miss_label.PlayForward();
		}
		timer += Time.deltaTime;
		// Failed runs every frame while badShot holds, so this fires about 0.5 s after the shot
		// failed.
		if (timer >= 0.5f) {
			badShot = false;
			timer = 0;
			life--;
			ShowLife(life);
			Destroy (theball);
			CreateNewBall();
			GetComponent<Restart>().restart();
		}
	}
	private void Gameover(){
			// Keeps the best score under HistoryScore, writing only when the key is missing or the
			// new score is higher.
			if (PlayerPrefs.HasKey("HistoryScore")){
				if (PlayerPrefs.GetInt("HistoryScore")<scorePoint){
					PlayerPrefs.SetInt("HistoryScore",scorePoint);
				}
			}
			else{
				PlayerPrefs.SetInt("HistoryScore",scorePoint);
			}

		currentScore_Label.text = scorePoint.ToString ();
		historyScore_Label.text = PlayerPrefs.GetInt("HistoryScore").ToString();
		badShot = false;
		Destroy(theball);
		gameUI.SetActive (false);
		gameoverUI.SetActive (true);
	}
	LevelManager levelManager;
	private void Success(){
		Goal_label.PlayForward ();
		timer+=Time.deltaTime;
		if (isShootPoint) {
			BonusKick_label.PlayForward();
			_audioSource.PlayOneShot(HitScorePoint_chip);
			// Capped at 4 so ShowLife still has a matching case.
			if (life<4){
				life++;
			}
			isShootPoint = false;
			ShowLife(life);
		}
		if (timer >= 1f) {
			Destroy (theball);
			goodShot = false;
			timer = 0;
			scorePoint++;
			level++;
			// After 31 successful shots the scene reloads; LevelManager handles levels only up to
			// 30.
			if (level >= 31){
				Application.LoadLevel(Application.loadedLevel);
			}
			levelManager.GotoNextLevel(level);
			sp_ui.text = scorePoint.ToString();
			CreateNewBall ();
			GetComponent<Restart> ().restart ();
			_audioSource.PlayOneShot (Start_chip);
		}
	}
	private void CreateNewBall(){
		// Spawns the next ball at startPos and rewinds all three result labels.
		theball = Instantiate (ball, startPos.transform.position, transform.rotation) as GameObject;
		Goal_label.PlayReverse ();
		BonusKick_label.PlayReverse ();
		Miss_label.PlayReverse ();
	}
}
