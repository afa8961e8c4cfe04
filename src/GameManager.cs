/*
 * Runs the round's flow. Tap-to-play starts the selected player. GameOver and LevelComplet lock
 * each other out through the complete and over flags, and each shows its panel after 1 s. The
 * second-life offer, a 3.9 s countdown, appears only on a death while Preferences.GameOver is 0,
 * which Start resets on each scene load. It also needs a rewarded ad to be available. Repeated
 * deaths past level 5 ease difficulty through LevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	public LevelManager levelManager;
	public PlyerController[] playerControllers;
	public ZooningManager zooningManager;
	PlyerController playerController;
	public GameObject panelGameOver, panelLevelComplete;
	public GameObject panelGamePlaye;
	public GameObject btnTapToPlay; 
	public GameObject animatedButton;

	public bool complete;
	public bool over;
	public GameObject secondLifeSection;
	public Image fillImage;
	public int fps=300;

	void Awake(){
		Application.targetFrameRate=fps;
	}

	void Start() {
		// PlayerNo indexes playerControllers directly, so it must lie within the array.
		playerController=playerControllers[Preferences.Instance.PlayerNo];
		InvokeRepeating("AnimateButton", 0, 0.5f);
		Preferences.Instance.GameOver=0;
	}

	void Update(){
		// Space slows time to 0.2 and A restores 1; holding neither keeps the last value.
		if(Input.GetKey(KeyCode.Space)){
			Time.timeScale=0.2f;
		}else if(Input.GetKey(KeyCode.A)){
			Time.timeScale=1;
		}
	}

	void AnimateButton(){
		animatedButton.transform.DOScale(0.95f, 0.2f).OnComplete(()=> 	
		{
			animatedButton.transform.DOScale(1f, 0.2f);
		});	
	}

	public void TapToGo(){
		btnTapToPlay.SetActive(false);
		panelGamePlaye.SetActive(true);
		playerController.Go();
		CancelInvoke("AnimateButton");
	}
	public void GameOver(){
		if(complete){
			return;
		}
		over=true;
		StartCoroutine(WaitInGameOver());
		Preferences.Instance.LevelEndDistance=0;
		// Past level 5 the count goes 0→1→2, so every third death calls ReduceComplexity and
		// resets it.
		if(Preferences.Instance.Level>5){
		if(Preferences.Instance.GameOverValue<=1){
			Preferences.Instance.GameOverValue+=1;
		}else{
			levelManager.ReduceComplexity();
			Preferences.Instance.GameOverValue=0;
		}
		}
	}
	
	IEnumerator WaitInGameOver(){
		yield return new WaitForSeconds(1f);
		if(Preferences.Instance.GameOver==0){
		if(ZalrefenSdk.Instance.isRewAvailable()){
		secondLifeSection.SetActive(true);
		FillImage();
		}else{
		panelGameOver.SetActive(true);
		}
		Preferences.Instance.GameOver=1;
		}else{
		panelGameOver.SetActive(true);
		Preferences.Instance.GameOver=0;
		}
	}
	
	void FillImage(){
		// Drains from the current fill to 0 over 3.9 s. SecondLife and ShowRewardedVideo kill this
		// tween without completing it, so this callback does not open the panel.
		fillImage.DOFillAmount(0f, 3.9f).OnComplete(()=> 	
		{
			secondLifeSection.SetActive(false);
			panelGameOver.SetActive(true);
		});	
	}	
	
	public void SkipAdd(){
		secondLifeSection.SetActive(false);
		panelGameOver.SetActive(true);
	}

	public void LevelComplet(){
		if(over){
			return;
		}
		complete=true;
		StartCoroutine(WaitInLevelComplete());
		Preferences.Instance.GameOverValue=0;
		// ZooningValue cycles through the indices of zooningManager.baseColors, wrapping to 0
		// after the last.
		if(Preferences.Instance.ZooningValue<zooningManager.baseColors.Length-1){
			Preferences.Instance.ZooningValue+=1;
		}else{
			Preferences.Instance.ZooningValue=0;
		}
	}
	
	IEnumerator WaitInLevelComplete(){
		yield return new WaitForSeconds(1f);
		panelLevelComplete.SetActive(true);
		ZalrefenSdk.Instance.ShowSequence(0);
		FindObjectOfType<MyGameAnalytis>().EndLevel();
	}	

	public void SecondLife(){
		fillImage.DOKill(false);
		secondLifeSection.SetActive(false);
		panelGameOver.SetActive(false);
		FindObjectOfType<PlyerController>().SecondLife();
	}

	public void ShowRewardedVideo(RewardButton addButton){
		if(ZalrefenSdk.Instance.isRewAvailable()){
		fillImage.DOKill(false);
		panelGameOver.SetActive(true);
		secondLifeSection.SetActive(false);
		ZalrefenSdk.Instance.showRewPriority(addButton);
		}else{
		panelGameOver.SetActive(true);
		}
	}

	public void ReplayGame(){
		SceneManager.LoadScene("GamePlay");
	}
}
