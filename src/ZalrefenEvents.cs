using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it to a GameObject adds nothing at run time.
/// </summary>
public class ZalrefenEvents : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
