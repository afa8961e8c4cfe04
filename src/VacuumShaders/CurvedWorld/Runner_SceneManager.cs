using UnityEngine;


namespace VacuumShaders.CurvedWorld
{
	[AddComponentMenu("VacuumShaders/Curved World/Example/Runner/Scene Manager")]
	public class Runner_SceneManager : MonoBehaviour
	{
		// The scene's instance, which the chunks and cars read.
		public static Runner_SceneManager get;

		// Chunks and cars move towards the camera, along -z.
		public static Vector3 moveVector = new Vector3(0, 0, -1);

		public float speed = 10;

		void Awake()
		{
			get = this;
		}

		public void DestroyCar(Runner_Car car)
		{
			Destroy(car.gameObject);
		}

		public void DestroyChunk(Runner_Chunk chunk)
		{
			Destroy(chunk.gameObject);
		}
	}
}
