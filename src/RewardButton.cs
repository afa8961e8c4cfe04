using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that plays a rewarded video. It stays unusable until ZalrefenSdk finds a video ready.
/// </summary>
public class RewardButton : MonoBehaviour
{
    // ZalrefenSdk finds only the buttons active when it looks, so a button shown later asks again.
    void Start()
    {
        ZalrefenSdk.Instance.FindRewardedButtons();
    }

    public void enableMe()
    {
        GetComponent<Button>().interactable = true;
    }
}
