using UnityEngine;

using System.Collections;

public class Boid : MonoBehaviour {
	
	internal BoidManager controller;    //BoidManager handles all boids
	
	//starting Boid 
	void Start() {
		
		//Set the default tag to Boid
		if( tag == string.Empty || tag == null ) { tag = "Boid"; }
		
		//coroutine
		StartCoroutine(steering());
	}
	
	//Steer the boid by the flocking rules at random intervals
	IEnumerator steering() {
		
		//if no boid controller, stop
		if( controller == null ) { yield break; }
		
		// Rule results are added once per step, not scaled by time. Steps come every 0.2 to 0.6
		// seconds, so the effective rate varies per boid.
		while( true ) {
			//1.Rule one: move towards the center of the flock
			Vector3 rule1 = stayTogether() * 10f;
			
			//2. keep distance from the other boids
			Vector3 rule2 = dontCollide();
			
			//3. match the velocity of the flock
			Vector3 rule3 = matchVelocity() * 50f;
			
			//4. stay within the world bounds
			Vector3 rule4 = tendStayInBounds() * 10f;
			
			//5. avoid the ground
			Vector3 rule5 = tendAvoidGround() * 100f;
			
			//apply the rules to the velocity
			rigidbody.velocity += rule1 + rule2 + rule3 + rule4 + rule5;
			
			//add a little random variation to the velocity
			rigidbody.velocity += new Vector3( Random.Range(-0.2f,0.2f), Random.Range(-0.2f,0.2f), Random.Range(-0.2f,0.2f) );
			
			// Now, speed up or slow down each boid to keep 
			float speed = rigidbody.velocity.magnitude;
			
			//limit to the max speed
			if( speed > controller.maxVelocity ) {
				rigidbody.velocity = rigidbody.velocity.normalized * controller.maxVelocity;
		
			}
			
			else if( speed < controller.minVelocity ) {
				//keep at least the min speed
				rigidbody.velocity = rigidbody.velocity.normalized * controller.minVelocity;
			}
				
			//face the direction of travel
			adjustFacing( rigidbody.velocity );
			
			// pause for a bit in between each steering update
			float waitTime = Random.Range( 0.2f , 0.6f );
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	//Rule one
	//move towards the center of the flock
	Vector3 stayTogether() {
		//to the boid center
		return (controller.boidCenter - rigidbody.position) / 100f;
	}
	
	
	//rule 2
	Vector3 dontCollide() {
		
		Vector3 offsetDir = Vector3.zero;
		//every Boid
		foreach( Boid boid in controller.boidList ) {
			if( boid != this ) {
				
				// Each axis is tested on its own, so a boid close on x alone pushes along x even
				// when far on y and z.
				if( Mathf.Abs( boid.rigidbody.position.x - rigidbody.position.x ) < controller.minDist ) {
					offsetDir.x -= boid.rigidbody.position.x - rigidbody.position.x;
				}
	
				if( Mathf.Abs(boid.rigidbody.position.y - rigidbody.position.y ) < controller.minDist ) {
					offsetDir.y -= boid.rigidbody.position.y - rigidbody.position.y;
				}

				if( Mathf.Abs(boid.rigidbody.position.z - rigidbody.position.z ) < controller.minDist ) {
					offsetDir.z -= boid.rigidbody.position.z - rigidbody.position.z;
				}
			}
		}
		return offsetDir;   //move away from close boids
	}

	
	//rule 3
	//match the average velocity of the flock
	Vector3 matchVelocity() {
		return (controller.boidVelocity - rigidbody.velocity) / 100f;
	}

	
	//rule 4
	//keep in the world bounds
	Vector3 tendStayInBounds() { 
		//the world bounds are on the object tagged WorldData
		GameObject wManager = GameObject.FindWithTag("WorldData");
		World world = wManager.GetComponent<World>();
		
		Vector3 boundsVector = Vector3.zero;
		
		//below the lower bound push up, above the upper bound push down
		if( rigidbody.position.x < world.xMin) {
			// Each axis gives -1, 0 or +1, scaled by 10 in steering.
			boundsVector.x = 1;
		} else if( rigidbody.position.x > world.xMax ) {
			boundsVector.x = -1;
		}
		
		if( rigidbody.position.y < world.yMin) {
			boundsVector.y = 1;
		} else if( rigidbody.position.y > world.yMax ) {
			boundsVector.y = -1;
		}
		
		if( rigidbody.position.z < world.zMin ) {
			boundsVector.z = 1;
		} else if( rigidbody.position.z > world.zMax ) {
			boundsVector.z = -1;
		}
		return boundsVector;
	}
	
	//rule 5
	//avoid the ground
	Vector3 tendAvoidGround() { 
		Vector3 boidAvoidGround = Vector3.zero;
		
 		GameObject ground = GameObject.FindWithTag("Ground");
		Vector3 groundPos = ground.transform.position;
		
		//if is too close to the ground, we need to avoid hitting it.
		 if( rigidbody.position.y < controller.minDistGround ) {
			// Only the boid's height is divided by 10; the ground height is not.
			boidAvoidGround.y = ( groundPos.y - rigidbody.position.y / 10 );
			boidAvoidGround *= -1;
		}
		return boidAvoidGround;
	}
	
	
	//face the given direction
	void adjustFacing( Vector3 destination) { 
		// LookRotation needs a non-zero direction.
		if( destination != Vector3.zero ) {
			transform.rotation = Quaternion.LookRotation( destination );
		}
	}
		
	//called when an attack boid eats this boid
	public void beEaten() { 
		//remove the boid from the boidlist:
		controller.removeBoid( this );
		//finish and destroy
		Destroy( this );
	}
}
