using UnityEngine;

public class SlowMotion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Space gives 0.3, A gives 0.5 and LeftShift gives 1. The chosen scale stays after the key
        // is released, and Space takes priority.
        if (Input.GetKey(KeyCode.Space))
        {
            Time.timeScale =0.3f ;
        }
        else if (Input.GetKey(KeyCode.A))
        {
            Time.timeScale = 0.5f;
        }
        else if (Input.GetKey(KeyCode.LeftShift))
        {
            Time.timeScale = 1f;
        }
    }
}
