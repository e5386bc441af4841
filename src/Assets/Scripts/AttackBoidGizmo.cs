using UnityEngine;


public class AttackBoidGizmo : MonoBehaviour {
	//draw the destination of the attack boid
	void OnDrawGizmos() { 
		// Expects an AttackBoid on the same GameObject.
		AttackBoid boid = GetComponent<AttackBoid>();
		
		//attack area in blue
		Gizmos.color = Color.blue;
		// Radius 4 sits just inside the 5-unit catch distance used in Update.
		Gizmos.DrawWireSphere( boid.targetPos, 4);
		//the destination in green
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere( boid.targetPos, 1);
	}
}
