using UnityEngine;


public class World : MonoBehaviour {
	//Set the Field size
	public float xMin = -180f;
	public float xMax = 180f;
	public float yMin = 20f;
	public float yMax = 180f;
	public float zMin = -180f;
	public float zMax = 180f;
	
	void Start() {
		//Make sure we've set a tag
		if( tag == string.Empty || tag == null ) {
			tag = "WorldData";
		}
	}
	
	//reload the level when no boid manager has boids left
	public void checkRestart() {
		GameObject[] boidManagers;
		//find all boid managers
		boidManagers = GameObject.FindGameObjectsWithTag("BoidManager");
		// Set when any manager still holds boids. The level reloads only when none do, including
		// when nothing is tagged BoidManager.
		bool restart = false;
		foreach( GameObject manager in boidManagers ) {
			BoidManager bM = manager.GetComponent<BoidManager>();
			//boids are still left
			if( bM.boidList.Count > 0 ) {
				restart = true;
			}
		}
		if( !restart ) {
			//restart the game
			Application.LoadLevel( Application.loadedLevel );
		}
	}
}
