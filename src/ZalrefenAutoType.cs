using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ZalrefenAutoType : MonoBehaviour
{
	public float letterPause = 0.2f;

	string message;

	public void typeText(Text txt, string messg)
	{
		message = messg;
		txt.text = string.Empty;
		// One message at a time: a new one stops the typing of the last.
		StopAllCoroutines();
		StartCoroutine(TypeText(txt));
	}

	IEnumerator TypeText(Text txt)
	{
		foreach (char letter in message.ToCharArray())
		{
			txt.text += letter;
			// Each letter waits one frame plus letterPause. At 0.2s, 10 letters take about 2s plus
			// 10 frames.
			yield return 0;
           yield return new WaitForSeconds (letterPause);	
		}
	}
}
