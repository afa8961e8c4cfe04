/*
 * Example traffic car placed randomly ahead that moves with the scene and is removed through
 * Runner_SceneManager after falling below y -10.
 */
using UnityEngine;


namespace VacuumShaders.CurvedWorld
{
	[AddComponentMenu("VacuumShaders/Curved World/Example/Runner/Car")]
	public class Runner_Car : MonoBehaviour
	{
		Rigidbody rigidBody;
		
		public float speed = 1;
		
		void Start () 
		{
			rigidBody = GetComponent<Rigidbody>();
			
			// Random lane x from -3.5 to 3.5, 1 unit up, 140 to 240 ahead.
			transform.position = new Vector3(Random.Range(-3.5f, 3.5f), 1f, Random.Range(140, 240));
			
            speed = Random.Range(2f, 6f);
		}

        void FixedUpdate()
        {
            // The scene speed is scaled by the car's own random factor of 2 to 6.
            rigidBody.MovePosition(transform.position + Runner_SceneManager.moveVector * Runner_SceneManager.get.speed * Time.deltaTime * speed);
            
            if(transform.position.y < -10)
                Runner_SceneManager.get.DestroyCar(this);
        }
    }
}
