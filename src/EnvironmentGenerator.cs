/*
 * Builds the track as a line of pieces spaced 3 units apart along z, and tracks which hurdle the
 * player must turn next. Generate spawns one piece per call until generatCount reaches zero.
 * Hurdles go into listOfHurdles and plain pieces into listOfSimple. Reposition moves a recycled
 * piece to the new far end and sets its gem child. AlignPart and AlignFirst turn alignObject by
 * ±90° around y, holding inputController.done false until the tween ends. ChangeAlignPart steps
 * cyclically through listOfHurdles.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnvironmentGenerator : MonoBehaviour {
	public InputController inputController;
	public ZooningManager zooningManager;
	public GameObject hurdle;
	public GameObject simplePart;
	public GameObject parent;
	public GameObject flag;
	public List<GameObject> listOfHurdles;
	public List<GameObject> listOfSimple;
	PlyerController playerController;
	GameObject part;
	public GameObject alignObject;
	int zAxis;
	int alignPartCount;
	float hurdleRotationSpeed;
	public int generatCount=20;
	public int hurdleValue=4;
	int adValue=90;
	int[] randomRotateValues={-90, 90};
	int randomRotateVaue;
	private int hurdleNow;
	bool gem;
	bool gemNow;
	bool adtoList;

	void Awake(){
		hurdleRotationSpeed=Preferences.Instance.HurdleRotationSpeed;
		hurdleValue=Preferences.Instance.HurdleValue;
	}

	// Use this for initialization
	void Start () {
		// With a stored value of 4, hurdleValue becomes 5 and so does hurdleNow, so the fifth
		// spawned piece is the first hurdle.
		hurdleValue+=1;
		playerController=FindObjectOfType<PlyerController>();
		InvokeRepeating("Generate", 0, 0.001f);
		// From 5 s on, a gem is armed every 3 s and used by the next hurdle that Reposition
		// recycles.
		InvokeRepeating("ForGem", 5, 3);
		hurdleNow=hurdleValue;
	}

	void ForGem(){
		gemNow=true;
	}

	void AsignFirstAlignPart(){
		alignObject=listOfHurdles[alignPartCount];
	}

	void SetHurdleSimple(){
		hurdleNow-=1;
		if(hurdleNow==0){
			part=hurdle;
			// Random.Range with ints excludes the upper bound, so the next hurdle comes after
			// hurdleValue, hurdleValue+1 or hurdleValue-1 more pieces.
			int random=Random.Range(0, 3);
			if(random==0){
				hurdleNow=hurdleValue;
			}else if(random==1){
				hurdleNow=hurdleValue+1;
			}else{
				hurdleNow=hurdleValue-1;
			}
			adtoList=true;
		}else{
			part=simplePart;
		}
	}
	
	void Generate () {
		if(generatCount>0){
			generatCount-=1;
			zAxis+=3;
			SetHurdleSimple();
			GameObject temp_part= Instantiate(part, new Vector3(0f, 0f, zAxis), part.transform.rotation);
			if(adtoList){
				adtoList=false;
				listOfHurdles.Add(temp_part);
				// The first hurdle spawned is the first align part.
				if(listOfHurdles.Count==1){
					AsignFirstAlignPart();
				}
				temp_part.transform.eulerAngles=new Vector3(0f, 0f, 90f);
				temp_part.transform.GetChild(2).gameObject.SetActive(true);
			}else{
				listOfSimple.Add(temp_part);
			}
			temp_part.transform.parent=parent.transform;
			// In Mode 1, at the second-to-last piece, the last plain piece spawned so far gets child
			// 1, the colour pickup, enabled.
			if(Preferences.Instance.Mode==1 && generatCount==1){
				listOfSimple[listOfSimple.Count-1].transform.GetChild(1).gameObject.SetActive(true);
			}
		}else{
			CancelInvoke("Generate");
			return;
		}
	}

	public void Reposition(GameObject repositionPart){
		if(Preferences.Instance.Mode==0){
			// In Mode 0 recycling stops once the far end of the track has passed the flag's z.
			if(flag.transform.position.z<zAxis){
				return;
			}
		}
		if(repositionPart.gameObject.tag=="ChangeObject"){
			// A hurdle takes the armed gem. The plain pieces recycled after it then show child 0
			// until a hurdle arrives with no gem armed.
			if(gemNow){
				gemNow=false;
				gem=true;
			}else{
				gem=false;
			}
			repositionPart.transform.eulerAngles=new Vector3(0f, 0f, 90f);
			repositionPart.transform.GetChild(2).gameObject.SetActive(true);
		}else{
			if(gem){
				repositionPart.transform.GetChild(0).gameObject.SetActive(true);
			}else{
				repositionPart.transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		zAxis+=3;
		repositionPart.transform.position=new Vector3(0f, 0f, zAxis);
	}
	public void AlignPart(){
		inputController.done=false;
		if(playerController.perfect){
			playerController.GetPerfect();
		}else{
			playerController.perfectCount=0;
		}
		// Random.Range(0, 2) gives 0 or 1, picking -90 or 90.
		randomRotateVaue=Random.Range(0, 2);
		int rotateValue=randomRotateValues[randomRotateVaue];
		if(alignObject){
		// done stays false until the turn finishes, so InputController.AlignNow cannot start
		// another turn midway.
		alignObject.transform.DORotate(new Vector3(0, alignObject.transform.eulerAngles.y+rotateValue ,90), hurdleRotationSpeed).OnComplete(()=> 	
		{
			inputController.done=true;
		});	
		}
	}
	public void ChangeAlignPart(){
		// Wraps to 0 after the last hurdle, so hurdles are visited in spawn order over and over.
		if(alignPartCount<listOfHurdles.Count-1){
			alignPartCount+=1;
		}else{
			alignPartCount=0;
		}
		alignObject=listOfHurdles[alignPartCount];
		// In fever or slow motion the new hurdle turns at once without a tap.
		if(playerController.fever || playerController.slowMotion){
			AlignPart();
		}
	}

	public void ActivaAllGems(){
		for(int i=0; i<listOfSimple.Count; i++){
			listOfSimple[i].transform.GetChild(0).gameObject.SetActive(true);
		}
	}

	public void AlignFirst(){
		inputController.done=false;
		// Expects at least one hurdle to have spawned already.
		alignObject=listOfHurdles[0].gameObject;
		randomRotateVaue=Random.Range(0, 2);
		int rotateValue=randomRotateValues[randomRotateVaue];
		if(alignObject){
		alignObject.transform.DORotate(new Vector3(0, alignObject.transform.eulerAngles.y+rotateValue,90), hurdleRotationSpeed).OnComplete(()=> 	
		{
			inputController.done=true;
		});	
		}
	}
}
