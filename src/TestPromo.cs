using UnityEngine;

public class TestPromo : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void btnZalrefenShowAds(){
		// Both handlers act on the first CrossPromo found in the scene.
		FindObjectOfType<CrossPromo>().showZalrefenAds();
	}

	public void btnZalrefenRequestAds()
	{
		FindObjectOfType<CrossPromo>().requestZalrefenAds();
	}
}
