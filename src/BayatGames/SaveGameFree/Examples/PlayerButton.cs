using UnityEngine;
using UnityEngine.UI;

namespace BayatGames.SaveGameFree.Examples
{
	/// <summary>
	/// A character's button in the player window. Each time the window shows, a bought character's
	/// button (saved as 1 under its name by PlayersManagment.BuyCharacter) is made usable and its
	/// lock, child 1, hidden.
	/// </summary>
	public class PlayerButton : MonoBehaviour {
		public string playerName;

		void OnEnable(){
			if(SaveGame.Load<int>(playerName)==1){
				GetComponent<Button>().enabled=true;
				transform.GetChild(1).gameObject.SetActive(false);
			}
		}
	}
}
