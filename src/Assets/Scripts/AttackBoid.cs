using UnityEngine;

using System.Collections;

public class AttackBoid : MonoBehaviour {
	
	/// <summary>
	/// While full, this holds the random wander point set in eatBoid; otherwise it is refreshed
	/// every frame by generateTarget.
	/// </summary>
	internal Vector3 targetPos;	//postion of destination to go
	internal GameObject target;	//boid to eat (null while wandering to a random location)
	
	public int speed = 8; 	//for speed
	
	/// <summary>
	/// While true, Update skips generateTarget, so the heading set in eatBoid is kept for the whole
	/// rest.
	/// </summary>
	internal bool isFull;		//true while resting after having eaten a boid
	
	void Start() { 
		//Make sure we've set a tag
		if( tag == string.Empty || tag == null ) { tag = "AttackBoid"; }
		//Check if it's full
		isFull = false;
		//Generate a destination point
		generateTarget();
	}
	
	/// <summary>
	/// Movement is speed units per second along the current facing; only LookAt calls steer.
	/// </summary>
	void Update () { 
		//if not full, look for the closest boid to eat
		if(!isFull){ generateTarget(); }
		//Move forward towards the destination point
		transform.position += transform.TransformDirection( Vector3.forward ) * speed * Time.deltaTime;
		//close enough to the destination (here under 5)
		if( ( transform.position - targetPos ).magnitude < 5f ) {
			// Within 5 units a target is caught. eatBoid clears target before its first yield, so
			// one catch starts only one coroutine.
			transform.LookAt( targetPos );
			//if there is a target, eat it
			if( target != null ) { StartCoroutine( eatBoid() ); }
		}
	}
	
	//Get the destination to go:
	//If there are no boids, wander to a random location once the current one is reached;
	//else chase the closest boid.
	void generateTarget() {
		
		//put all gameobjects[] in tag of Boid to this array boids:
		GameObject[] boids;
		// Boids are found by tag every frame, so a boid counts only while tagged "Boid".
		boids = GameObject.FindGameObjectsWithTag("Boid");
		
		//no boids left
		if( boids.Length <= 0 ) {
			//destination reached, pick another random place
			if((transform.position - targetPos ).magnitude < 2f ) { targetPos = findRandomLocation(); }
			//the boid to eat is null
			target = null;
			//Keep go around;
			transform.LookAt( targetPos );
			// Beyond 2 units the old targetPos is kept, so a wander point is reached before a new
			// one is drawn.
			return;
		}
		
		//find the closest boid
		Vector3 closestPos = Vector3.zero;
		Vector3 curPos;
		// Starting at infinity means the first boid is always taken. Squared distances keep the
		// same order without a square root.
		float closestDist = Mathf.Infinity;
		float curDist;
		GameObject closestBoidGO = null;
		
		//Go through the boids and keep the one with the shortest distance
		foreach( GameObject boid in boids ) { 
			//position of this boid
			curPos = boid.transform.position;
			//squared distance to this boid
			curDist = ( curPos - transform.position ).sqrMagnitude;
			//closer than the closest so far
			if( curDist < closestDist ) { 
				//remember the closest boid
				closestBoidGO = boid;
				//get closet boid position
				closestPos = boid.transform.position;
				//remember the closest distance
				closestDist = curDist;
			}
		}
		
		//chase the closest boid
		target = closestBoidGO;
		targetPos = closestPos;
		transform.LookAt( targetPos );
	}
		
	//random postion
	Vector3 findRandomLocation() { 
		//the world bounds are on the object tagged WorldData
		GameObject worldGO;
		worldGO = GameObject.FindWithTag("WorldData");
		// Without a WorldData object, wandering falls back to the origin.
		if( worldGO == null) { return Vector3.zero; }
		World world = worldGO.GetComponent<World>();
		
		//random location between  X,Y,Z
		Vector3 newPos = new Vector3(
			Random.Range( world.xMin, world.xMax ),
			Random.Range( world.yMin, world.yMax ),
			Random.Range( world.zMin, world.zMax ) 
			);
		return newPos;
	}
		
	IEnumerator eatBoid() { 
		// Resting lasts 10 seconds. Only afterwards is the level checked for restart, so an empty
		// world reloads after that delay.
		Boid bTarget = target.GetComponent<Boid>();
		
		//let bTarget eaten by call the method of Boid
		if( bTarget != null ) { 
			bTarget.beEaten();
			//destroy the eaten boid
			Destroy(target);
			//set target free cause it is destroyed
			target = null;
			
			//Attack is full, no need to find another boid to eat
			isFull = true;
			target = null;
			//wander to a random location
			targetPos = findRandomLocation();
			transform.LookAt( targetPos );
			
			//rest for 10 seconds
			yield return new WaitForSeconds(10);
			
			//hungry again, look for a boid to eat
			isFull = false;
			
			//restart the level if no boids are left
			GameObject wManager = GameObject.FindWithTag("WorldData");
			// The lookup expects a WorldData object with a World component.
			World world = wManager.GetComponent<World>();
			world.checkRestart();		//at next frame, it will generateTarget
		}
	}
}
