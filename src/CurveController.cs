using UnityEngine;

/// <summary>
/// Bends the curved track left and right while a run goes on. The bend reaches the track's shader
/// as a global value.
/// </summary>
public class CurveController : MonoBehaviour
{
    public float maxBend = 2f;
    public float bendSpeed = 0.3f;
    float phase;
    bool bending;

    public void ChangeNOw()
    {
        bending = true;
    }

    public void StopNow()
    {
        bending = false;
    }

    void Update()
    {
        if (!bending)
            return;
        phase += Time.deltaTime * bendSpeed;
        Shader.SetGlobalFloat("_CurveBendX", Mathf.Sin(phase) * maxBend);
    }
}
