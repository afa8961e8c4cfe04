/*
 * Turns the ad sequences and bundle ids held in GamesList into JSON with Unity's JsonUtility.
 * GenerateJson stores the text in JsonString, while FetchJson returns it. Both, like
 * DataisPresent, first require both arrays to be non-empty.
 */
using UnityEngine;

[System.Serializable]
public class AllGamesData 
{
   public AdSequence [] Adsequence;
   public string[] AllBundleIds;
}

public class JsonGenerator : MonoBehaviour
{
    public AllGamesData GamesList;
    public string JsonString;
   // Start is called before the first frame update
    void Start()
    {     
    }
    /// <summary>
    /// True only when both arrays hold at least one entry, the same test the two serializing
    /// methods repeat.
    /// </summary>
    public bool DataisPresent()
    {
        if (GamesList.AllBundleIds.Length >0 && GamesList.Adsequence.Length>0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void GenerateJson()
    {
        if (GamesList.AllBundleIds.Length >0 && GamesList.Adsequence.Length>0)
        {
            // Overwritten on each successful call; on failure the previous value stays.
            JsonString = JsonUtility.ToJson(GamesList);
        }
        else
        {
            Debug.LogError("NO Data in the Inspector window");
        }

    }

    public string FetchJson()
    {
        if (GamesList.AllBundleIds.Length > 0 && GamesList.Adsequence.Length > 0)
        {
            return JsonUtility.ToJson(GamesList);
        }
        else
        {
            Debug.LogError("NO Data in the Inspector window, Failed to Fetch");
            return "abc";
        }
    }
}
