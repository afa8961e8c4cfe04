/*
 * Loads a platform-specific XML list of promoted games, picks the next game in a rotation, and
 * shows that game's title and thumbnail on this component's canvas. Start hides the canvas, puts
 * it above the other canvases and downloads the XML. It then reads the count node before the game
 * nodes. ProcessGames picks a game and starts setThumb. showZalrefenAds shows the promo only after
 * the XML has loaded and the thumbnail download is done. Closing the promo hides it and requests
 * the next game.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using UnityEngine.UI;

public class CrossPromo : MonoBehaviour
{
	private int id;
	private string promoText;
	private string thumbURL;
	private string link;
	private WWW www;
	/// <summary>
	/// Static, so the rotation keeps going across instances and reloads; it is matched against each
	/// game's id attribute.
	/// </summary>
	public static double pickGame = 0;
	private Canvas thisCanv;
	public Text txtTitle;
	public RawImage imgPromo512;
	bool wasPaused;
	bool network = false;

	[Header ("Zalrefen Cross Promo v1.6")]
	public string crossPromoXMLUrlIOS = "http://crosspromo.example/ads/android_interstitial.xml";
	public string crossPromoXMLUrlWeb = "http://crosspromo.example/ads/android_interstitial.xml";
	public string crossPromoXMLUrlAndroid = "http://crosspromo.example/ads/android_interstitial.xml";

	/// <summary>
	/// Rotation length until a games/count node's id overrides it; with several such nodes, the
	/// last one wins.
	/// </summary>
	int countAds = 3;
	// Use this for initialization
	IEnumerator Start ()
	{
		

		thisCanv = this.transform.parent.GetComponent<Canvas> ();

		try {
			if (!txtTitle)
				txtTitle = GameObject.Find ("_t8t_title").GetComponent<Text> ();
			if (!imgPromo512)
				imgPromo512 = GameObject.Find ("_promo512").GetComponent<RawImage> ();

		} catch (System.Exception e) {
			Debug.Log (e, this);	
		}


		Canvas[] canvases = GameObject.FindObjectsOfType<Canvas> ();
		// Any canvas at or above this one lifts it to one more than that canvas, so it ends above
		// every canvas found.
		foreach (Canvas c in canvases) {
			if (thisCanv.sortingOrder <= c.sortingOrder) {
				thisCanv.sortingOrder = c.sortingOrder + 1;
			}
		}

		thisCanv.enabled = false;
		this.GetComponent<CanvasGroup> ().alpha = 0;

		WWW xmlRequest;
		if (Application.platform == RuntimePlatform.Android) {
			xmlRequest = new WWW (crossPromoXMLUrlAndroid);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			xmlRequest = new WWW (crossPromoXMLUrlIOS);
		} else {
			xmlRequest = new WWW (crossPromoXMLUrlWeb);
		}

		yield return xmlRequest;

		if (xmlRequest.error == null) {
			XmlDocument xmlDoc = new XmlDocument (); 
			// With no resolver, parsing fetches no external DTDs or entities.
			xmlDoc.XmlResolver = null;

			xmlDoc.LoadXml (xmlRequest.text);

			// Count is read first so that ProcessGames wraps the rotation at the loaded value.
			try {
		    ProcessGamesCount (xmlDoc.SelectNodes ("games/count"));
			} catch (System.Exception e) {
			Debug.Log (e, this);	
			}

			try {
			ProcessGames (xmlDoc.SelectNodes ("games/game"));
			} catch (System.Exception e) {
		    Debug.Log (e, this);	
			}

			// Set even if parsing failed, since the catches only log.
			network = true;
		} else {
			Debug.Log ("Zalrefen Interstitial ERROR: " + xmlRequest.error);
		}

	}

	void ProcessGamesCount (XmlNodeList nodes)
	{
		try {
			foreach (XmlNode node in nodes) {
				countAds = System.Convert.ToInt16 (node.Attributes.GetNamedItem ("id").Value);

			}
		} catch (System.Exception e) {
			Debug.Log (e, this);	
		}
	}

	void ProcessGames (XmlNodeList nodes)
	{
		// Advances the pick by one per call; with countAds 3, a pick of 3 wraps to 1.
		if (pickGame < countAds) {
			pickGame++;
		} else {
			pickGame = 1;
		}

			foreach (XmlNode node in nodes) {
				if (pickGame == System.Convert.ToInt16 (node.Attributes.GetNamedItem ("id").Value)) {
						try {
							link = node.SelectSingleNode ("Link").InnerText;
					    }
						catch (System.Exception e) {
							Debug.Log (e, this);	
						}

					// The picked game is this app, so the request runs again to move on to the
					// next game.
					if (link.Contains (Application.identifier)) {
						Debug.Log ("name matched intersitial");
						requestZalrefenAds ();
						return;
					}

						
						
						try {
						promoText = node.SelectSingleNode ("promoText").InnerText;
						} catch (System.Exception e) {
							Debug.Log (e, this);	
						}

						try {
						thumbURL = node.SelectSingleNode ("thumbURL").InnerText;
						} catch (System.Exception e) {
							Debug.Log (e, this);
								Debug.Log ("Thumb URL not found, may cause crash we break code");
								// Leaves without starting a thumbnail download.
								return;
								
						}

						// Started by name; showZalrefenAds waits for the download it begins.
						StartCoroutine ("setThumb");

					}
				}

		}

	IEnumerator setThumb ()
	{

		www = new WWW (thumbURL);

		// The title appears at once, before the image has arrived.
		txtTitle.text = promoText.ToString ();

		yield return www;
	}

	public void requestZalrefenAds ()
	{
		// Runs Start again: it hides the canvas, fetches the XML again and advances the pick.
		StartCoroutine (Start ());	
	}

	public void showZalrefenAds ()
	{


		if (!network) {
			return;
		}

		// www is the thumbnail's request, none until a game other than this app is picked.
		if (www == null || !www.isDone) {
			Debug.Log ("Zalrefen Int: no ads available");
			return;
		} else {
			thisCanv.enabled = true;
			imgPromo512.texture = www.texture;
			this.GetComponent<CanvasGroup> ().alpha = 1;
		}
	}

	public void goPromoGame ()
	{
		Application.OpenURL (link);
		closePromoGame ();
	}

	public void closePromoGame ()
	{
		this.GetComponent<CanvasGroup> ().alpha = 0;
		thisCanv.enabled = false;
		// Loads the next game so that the next show has a new promo.
		requestZalrefenAds ();
	}
}
