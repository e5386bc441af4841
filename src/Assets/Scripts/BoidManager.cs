using UnityEngine;


using System.Collections.Generic;

public class BoidManager : MonoBehaviour {
	
	//create a list of Boid type;
	internal List<Boid> boidList = new List<Boid>();
	
	//Boid prefab to spawn
	public Boid prefab;
	
	public int numBoids = 30; //number of boids to spawn
	
	//average position of the flock
	internal Vector3 boidCenter;
	//average velocity of the flock
	internal Vector3 boidVelocity;
	
	//different velocity for different microbe
	public int maxVelocity = 20;	//set faster for flying
	public int minVelocity = 12;	//set slower for flying

	public int minDist = 2;			//keep setting distance from each other..so iteration is not too close
	
	public int minDistGround = 15;	//keep away from the ground
	
	public int spawnRadius = 15;	//spawn radius for the boid
	
	//Initialization
	void Start() {
		// Start runs after this loop sets each controller, so every steering coroutine sees it
		// assigned.
		for( int i = 0; i < numBoids; i++ ) { 
			//spawn a boid
			Boid boid = Instantiate( prefab, transform.position, transform.rotation ) as Boid;
			
			//Set BoidManager as its parent!
			boid.transform.parent = transform;
			
			//Spawn the boids at around the central point
			//using random angles on a sphere
			float theta;
			float phi;
			theta = ( 2 * Mathf.PI ) * ( Random.value );
			// Taking acos of a uniform value spreads directions evenly over the sphere instead of
			// bunching them at the poles.
			phi = Mathf.Acos( 2 * Random.value - 1 );
			
			//offset from the central point
			boid.transform.position += new Vector3( (Random.value * spawnRadius) * Mathf.Sin(theta) * Mathf.Cos(phi),
													(Random.value * spawnRadius) * Mathf.Sin(theta) * Mathf.Sin(phi),
													(Random.value * spawnRadius) * Mathf.Cos(theta) );
			
			//set this manager as the boid's controller
			boid.controller = this;
			
			//add boid to list of boids
			boidList.Add( boid );
		}
	}

	//compute the average position and velocity of the flock every frame
	void Update() {
		// Both sums restart each frame and are averaged over the current list, so eaten boids drop
		// out at once.
		boidCenter = Vector3.zero;
		boidVelocity = Vector3.zero;
		foreach( Boid boid in boidList ) {
			boidCenter += boid.rigidbody.position;
			boidVelocity += boid.rigidbody.velocity;
		}
		
		//get current center position
		boidCenter /= boidList.Count;
		//get current average velocity
		boidVelocity /= boidList.Count;
	}
	
	//Remove the boid from the boid list, called at Boid.cs
	public void removeBoid( Boid boid) {
		boidList.Remove(boid);
	}
}
