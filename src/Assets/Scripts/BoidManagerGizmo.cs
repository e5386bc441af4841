using UnityEngine;


//The red gizmo shows the center of the boids while the game is playing, the green gizmo shows the spawning area.
public class BoidManagerGizmo : MonoBehaviour {
	
	void OnDrawGizmos() { 
		// Several managers on one object each get their own sphere.
		BoidManager[] boidManagers = GetComponents<BoidManager>();
		
		foreach( BoidManager b in boidManagers ) {
			Vector3 pos;
			float radius;
			if( Application.isPlaying ) {
				//if the game is running
				pos = b.boidCenter;
				// The red marker follows boidCenter, which is computed only in Update, so it is
				// meaningful only while playing.
				radius = 1.5f;
				Gizmos.color = Color.red;
			} else {
				//the spawning area around the game object
				pos = transform.position;
				radius = b.spawnRadius;
				Gizmos.color = Color.green;
			}
			
			Gizmos.DrawWireSphere( pos, radius);
		}
	}
}
