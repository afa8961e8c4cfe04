/*
 * On the first launch it writes inspector defaults into Preferences and, 2 s later, a
 * frame-rate-based speed. On later launches it copies the stored values back into its fields.
 * SaveValues tells the two cases apart.
 */
using UnityEngine;

public class SavingStartValues : MonoBehaviour
{

    [Header("Game intial Values")]
    public float playerSpeed = 4f;
    public float rotationSpeed = 100f;
    public int startLevelDistance = 100;
    public int hurdleValue = 5;
    public float hurdleRotationSpeed = 0.1f;
    public int firsUnlockScore = 100;

    private void Awake()
    {
        // SaveValues 0 means no defaults have been stored yet. playerSpeed is not written here;
        // CaculateFPS sets Speed.
        if (Preferences.Instance.SaveValues == 0)
        {
           
              Preferences.Instance.LevelStartDistance = startLevelDistance;
              Preferences.Instance.RotationSpeed = rotationSpeed;
           
              Preferences.Instance.HurdleValue = hurdleValue;
              Preferences.Instance.HurdleRotationSpeed = hurdleRotationSpeed;
              Preferences.Instance.UnlockScore = firsUnlockScore;

           

                // Speed is chosen 2 s later and then SaveValues is marked.
                Invoke("CaculateFPS", 2f);
        }
        else
        {
            playerSpeed = Preferences.Instance.Speed;
            startLevelDistance = Preferences.Instance.LevelStartDistance;
            rotationSpeed = Preferences.Instance.RotationSpeed;
            hurdleValue = Preferences.Instance.HurdleValue;
            hurdleRotationSpeed = Preferences.Instance.HurdleRotationSpeed;
            firsUnlockScore = Preferences.Instance.UnlockScore;
        }
    }

    public void CaculateFPS()
    {
        // Lower target frame rates get a bigger per-frame step: above 50 gives 0.3, 41 to 50 gives
        // 0.4, 31 to 40 gives 0.5. Any value of 30 or less, including -1, gives 0.6.
        if (Application.targetFrameRate > 50)
        {
            Preferences.Instance.Speed = 0.3f;
            
        }
        else if (Application.targetFrameRate <= 50 && Application.targetFrameRate > 40)
        {
            Preferences.Instance.Speed = 0.4f;
        }
        else if (Application.targetFrameRate <= 40 && Application.targetFrameRate > 30)
        {
            Preferences.Instance.Speed = 0.5f;
        }
        else if (Application.targetFrameRate <= 30)
        {
            Preferences.Instance.Speed = 0.6f;
        }

        // Marks the defaults as stored, so Awake takes the load branch from now on.
        Preferences.Instance.SaveValues = 1;

        // Pushes the new speed to the player, which may already have read the old one.
        FindObjectOfType<PlyerController>().playerSpeed = Preferences.Instance.Speed;

    }
}
