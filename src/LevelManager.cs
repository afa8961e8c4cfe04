/*
 * Keeps the difficulty values stored in Preferences and the level UI. LeveProgress runs at most
 * once per scene. It raises the level and scales speed, rotation speed, hurdle turn time, start
 * distance and hurdle gap, then swings the camera to target. ReduceComplexity eases speed after
 * repeated deaths, and GameOverCalculations updates the record. EndlesLevelMode toggles Mode
 * between 0 and 1 and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {
	public GameObject followCamera;
	public Text txtLevelInitial, txtLevelFinal, txtLevel, txtDistance;
	public Text txtCurrentDistance, txtHighDistance, txtOverDistance;
	public GameObject progressSlider;
	public GameObject btnMode;
	bool once;
	bool completed;
	public GameObject target;
	public float speedIncreaseDecreaseValue=5;
	float distanceIncrease=25;

	// Use this for initialization
	void Start () {
		txtLevelInitial.text=Preferences.Instance.Level.ToString();
		txtLevelFinal.text=(Preferences.Instance.Level+1).ToString();
		if(Preferences.Instance.Mode==0){
			btnMode.transform.GetChild(0).gameObject.SetActive(true);
			btnMode.transform.GetChild(1).gameObject.SetActive(false);
		}else if(Preferences.Instance.Mode==1){
			progressSlider.SetActive(false);
			btnMode.transform.GetChild(0).gameObject.SetActive(false);
			btnMode.transform.GetChild(1).gameObject.SetActive(true);
		}
		// Up to level 10 the start distance grows by 25% per level, and by 15% after that.
		if(Preferences.Instance.Level<=10){
			distanceIncrease=25;
		}else{
			distanceIncrease=15;
		}
	}

	public void EndlesLevelMode(){
		if(Preferences.Instance.Mode==0){
			Preferences.Instance.Mode=1;
		}else if(Preferences.Instance.Mode==1){
			Preferences.Instance.Mode=0;
		}
		SceneManager.LoadScene("GamePlay");
	}

	public void LeveProgress(int distance){
		if(completed){
			return;
		}
		completed=true;
		Preferences.Instance.Level+=1;
		Preferences.Instance.LevelEndDistance=distance;
		txtLevel.text=Preferences.Instance.Level.ToString();
		txtDistance.text=distance+"m";
		SpeedComplexity();
		DistanceComplexity();
		AnimateCamera();
		BaseComplexity();
	}
	void BaseComplexity(){
		// The gap grows by one on every level divisible by 3 while below 14, so it never exceeds
		// 14.
		if(Preferences.Instance.HurdleValue<14){
		if(Preferences.Instance.Level%3==0){
		Preferences.Instance.HurdleValue+=1;
		}
		}
	}
	void AnimateCamera(){
		followCamera.transform.DOMove(target.transform.position, 2f);
		followCamera.transform.DORotate(target.transform.eulerAngles, 2f);
		// Disabled so it does not move the camera while the 2 s tweens run.
		followCamera.GetComponent<CameraFollow>().enabled=false;
	}

	public void GameOverCalculations(int distance){
		txtCurrentDistance.text=distance+"m";
		// Only a strictly greater distance counts as a record; a tie shows BEST.
		if(distance>Preferences.Instance.HighScore){
			Preferences.Instance.HighScore=distance;
			txtOverDistance.text=Preferences.Instance.HighScore.ToString();
			txtHighDistance.text="NEW RECORD";
		}else{
			txtOverDistance.text=Preferences.Instance.HighScore.ToString();
			txtHighDistance.text="BEST";
		}
	}

	public void ReduceComplexity(){
		// Above 0.7, speed and rotation speed each drop by 15%, so 1.0 becomes 0.85. The hurdle
		// turn duration grows by 2% only when it is under 0.1.
		if(Preferences.Instance.Speed>0.7f){
		float currentSpeed=Preferences.Instance.Speed;
		float decreaseValue=(currentSpeed / 100f) *15f;
		Preferences.Instance.Speed-=decreaseValue;
		float currentRotationSpeed=Preferences.Instance.RotationSpeed;
		float rotationDecreaseValue=(currentRotationSpeed / 100f) *15f;
		Preferences.Instance.RotationSpeed-=rotationDecreaseValue;
		if(Preferences.Instance.HurdleRotationSpeed<0.1f){
		float currentHurdleRotationSpeed=Preferences.Instance.HurdleRotationSpeed;
		float hurdleIncreaseValue=(currentHurdleRotationSpeed / 100f) *2;
		Preferences.Instance.HurdleRotationSpeed+=hurdleIncreaseValue;
		}
		}
	}

	void SpeedComplexity(){
		if(!once){
		// Below 2, speed and rotation speed each rise by 25%, so 1.6 becomes 2.0, and the hurdle
		// turn duration shrinks by 2%. At 2 or more nothing changes.
		if(Preferences.Instance.Speed<2){
			float currentSpeed=Preferences.Instance.Speed;
			float increaseValue=(currentSpeed / 100f) *25f;
			Preferences.Instance.Speed+=increaseValue;
			RotationSpeedComplexity();
			HurdleRotationSpeedComplexity();
		}
		}
	}
	
	void RotationSpeedComplexity(){
		float currentRotationSpeed=Preferences.Instance.RotationSpeed;
		float increaseValue=(currentRotationSpeed / 100f) *25f;
		Preferences.Instance.RotationSpeed+=increaseValue;
	}
	
	/// <summary>
	/// This value is the DORotate duration in EnvironmentGenerator, so shrinking it makes hurdles
	/// turn faster.
	/// </summary>
	void HurdleRotationSpeedComplexity(){
		if(Preferences.Instance.HurdleRotationSpeed>0.01f){
		float currentHurdleRotationSpeed=Preferences.Instance.HurdleRotationSpeed;
		float decreaseValue=(currentHurdleRotationSpeed / 100f) *2;
		Preferences.Instance.HurdleRotationSpeed-=decreaseValue;
		}
	}

	void DistanceComplexity(){
		float currentDistance=Preferences.Instance.LevelStartDistance;
		float addValue=(currentDistance / 100f) *distanceIncrease;
		// The increase is truncated to int, so 100 becomes 125, but 3 stays 3 because 0.75 rounds
		// down to 0.
		Preferences.Instance.LevelStartDistance+=(int)addValue;
	}
}
