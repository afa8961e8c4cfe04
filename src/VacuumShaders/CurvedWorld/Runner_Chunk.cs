/*
 * Moves a chunk by the scene manager's vector and speed each frame, and hands it back to the
 * manager once z drops below -100.
 */
using UnityEngine;


namespace VacuumShaders.CurvedWorld
{
	[AddComponentMenu("VacuumShaders/Curved World/Example/Runner/Move Element")]
	public class Runner_Chunk : MonoBehaviour 
	{
		void Update () 
		{
			transform.Translate(Runner_SceneManager.moveVector * Runner_SceneManager.get.speed * Time.deltaTime);
		}

        void FixedUpdate()
        {
            if(transform.position.z < -100)
                Runner_SceneManager.get.DestroyChunk(this);
        }
	}
}
