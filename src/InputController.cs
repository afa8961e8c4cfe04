/*
 * Passes a tap to EnvironmentGenerator.AlignPart unless the game is over or the previous turn is
 * still running.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
	public EnvironmentGenerator environmenGenerator;
	public bool over;
	public bool done=true;
	
	public void AlignNow(){
		if(over){
			return;
		}
		if(done){
			environmenGenerator.AlignPart();
		}
	}
}
