/*
 * Runs a character-selection screen. On start, only the character whose index matches the stored
 * PlayerNo is active and only its button is enabled. The stored score is shown, and the new icon
 * pulses once the score has reached UnlockScore. UnlockPlayer opens the purchase window and sets
 * the price for a named character. BuyCharacter then spends that stored price and saves a flag
 * under the stored name, so it relies on an earlier UnlockPlayer call. Choosing a character or
 * cancelling reloads the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace BayatGames.SaveGameFree.Examples
{
	public class PlayersManagment : MonoBehaviour {
		public GameObject[] players;
		public GameObject[] playerButtons;
		public GameObject playerWindow;
		public GameObject tapToGo, gamePlay;
		public GameObject cameraObject;
		public GameObject newIcon;
		public GameObject purchaseWindwo;
		public Text txtScore;
		public Text txtPrice;
		public Text txtPlayerName;
		int price;
		string unlockName;
		public GameObject message;
		
		// Use this for initialization
		void Start () {
			for(int i=0; i<players.Length; i++){
				if(Preferences.Instance.PlayerNo==i){
				players[i].gameObject.SetActive(true);
				playerButtons[i].gameObject.GetComponent<Button>().enabled=true;
				// Child 2 of a button is switched on only for the active index and off for all
				// others.
				playerButtons[i].transform.GetChild(2).gameObject.SetActive(true);
				}else{
				players[i].gameObject.SetActive(false);
				playerButtons[i].gameObject.GetComponent<Button>().enabled=false;
				playerButtons[i].transform.GetChild(2).gameObject.SetActive(false);
				}
			}
			
			txtScore.text=Preferences.Instance.Score.ToString();
			// Below 600 the icon either pulses or is hidden; at 600 or more neither branch runs
			// and the icon keeps whatever state the scene gave it.
			if(Preferences.Instance.UnlockScore<600){
			if(Preferences.Instance.Score>=Preferences.Instance.UnlockScore){
			// Repeats every 0.7 s until ShowPlayerWindow cancels it.
			InvokeRepeating("AnimateNewIcon", 0, 0.7f);
			}else{
			newIcon.SetActive(false);
			}
			}
		}
		void AnimateNewIcon(){
			// Shrinks to 0.85 over 0.3 s, then grows back to 1 over 0.3 s, so one pulse fits
			// within the 0.7 s repeat.
			newIcon.transform.DOScale(0.85f, 0.3f).OnComplete(()=> 	
			{
				newIcon.transform.DOScale(1f, 0.3f);
			});	
		}
		

		public void SelectPlayer(int playerNo){
			Preferences.Instance.PlayerNo=playerNo;
			HidePlayerWindow();
		}


		public void UnlockPlayer(string name){
			purchaseWindwo.SetActive(true);
			txtScore.text=Preferences.Instance.Score.ToString();
			txtPlayerName.text=name;
			unlockName=name;
			// A name outside these cases leaves price as set by the previous call. From Player2
			// on, each case also sets UnlockScore to its price plus 40, so Player3 costs 80 and
			// sets 120. Player1 leaves UnlockScore alone.
			switch(name){
			case "Player1":
				price=50;
				break;
			case "Player2":
				price=40;
				Preferences.Instance.UnlockScore=80;
				break;
			case "Player3":
				price=80;
				Preferences.Instance.UnlockScore=120;
				break;
			case "Player4":
				price=120;
				Preferences.Instance.UnlockScore=160;
				break;
			case "Player5":
				price=160;
				Preferences.Instance.UnlockScore=200;
				break;
			case "Player6":
				price=200;
				Preferences.Instance.UnlockScore=240;
				break;
			case "Player7":
				price=240;
				Preferences.Instance.UnlockScore=280;
				break;
			case "Player8":
				price=280;
				Preferences.Instance.UnlockScore=320;
				break;
			case "Player9":
				price=320;
				Preferences.Instance.UnlockScore=360;
				break;
			case "Player10":
				price=360;
				Preferences.Instance.UnlockScore=400;
				break;
			case "Player11":
				price=400;
				Preferences.Instance.UnlockScore=440;
				break;
			case "Player12":
				price=440;
				Preferences.Instance.UnlockScore=480;
				break;
			}
			txtPrice.text=price.ToString();
		}

		public void BuyCharacter(){
			// price and unlockName are the ones left by the most recent UnlockPlayer call.
			if(Preferences.Instance.Score>=price){
			SaveGame.Save<int>(unlockName,1 );
			Preferences.Instance.Score-=price;
			txtScore.text=Preferences.Instance.Score.ToString();
			purchaseWindwo.SetActive(false);
			// Switching the window off and on again fires OnDisable and OnEnable on it and its
			// children.
			playerWindow.SetActive(false);
			playerWindow.SetActive(true);
			}else{
			message.SetActive(true);
			}
		}

		public void Cance(){
			HidePlayerWindow();
		}
		
		public void ShowPlayerWindow(){
			playerWindow.SetActive(true);
			tapToGo.SetActive(false);
			gamePlay.SetActive(false);
			// Stops the pulse that Start began.
			CancelInvoke("AnimateNewIcon");
		}
		public void HidePlayerWindow(){
			SceneManager.LoadScene("GamePlay");
		}
	}
}
