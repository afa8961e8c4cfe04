/*
 * Swaps any ChangeObject piece entering this trigger for a plain piece at the same spot.
 */
using UnityEngine;

public class Flag : MonoBehaviour {
	public GameObject simplePart;
	void OnTriggerEnter(Collider other){
		if(other.tag=="ChangeObject"){
		other.transform.GetChild(2).gameObject.SetActive(false);
		Instantiate(simplePart, other.transform.position, simplePart.transform.rotation);
		Destroy(other.gameObject);
		}
	}
}
