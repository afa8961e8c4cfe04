using UnityEngine;

public class MyGameAnalytis : MonoBehaviour
{
    /// <summary>
    /// Called after LevelManager has raised the level, so the finished level is the one before it.
    /// </summary>
    public void EndLevel()
    {
        ZalrefenSdk.Instance.LogLevelUp(Preferences.Instance.Level - 1);
    }
}
