/*
 * Eases the camera along z toward the player that Preferences.Instance.PlayerNo picks at Start.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform[] players;
    private Transform target;

    public float smoothTime = 0.3F;
    public float backDistance = -10;
    private Vector3 velocity = Vector3.zero;

    float t = 0;
    bool again;


    private void Start()
    {
        target = players[Preferences.Instance.PlayerNo];
    }

    private void Update()

    {
        if (!again) {
            again = true;
            t = 0;
        }
        Vector3 start = this.transform.position;
        // The loop runs to completion inside one Update and then clears again, so every frame
        // restarts at t = 0. The last pass leaves t just over 1, so with smoothTime 0.3 the camera
        // ends each frame about 30% of the way toward the target z.
        while (t < 1) {
            t += Time.deltaTime;
            // Keeps the current x and y and trails the target by backDistance on z.
            transform.position = Vector3.Lerp(start, new Vector3(transform.position.x, transform.position.y, target.transform.position.z+backDistance), t * smoothTime);
            if (t >= 1) {
                again = false;
            }
        }
    }
}
