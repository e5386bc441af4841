/*
 * Draws the World component's bounds in the scene view as a wireframe box, with an icon at the
 * object's position, so the region used by the other scripts' World lookups is visible while
 * editing.
 */
using UnityEngine;


//to draw a large box to contain the world
public class WorldGizmo : MonoBehaviour {
	void OnDrawGizmos() {
		Gizmos.DrawIcon( transform.position, "world.png" );
		
		// Without a World component on this object, only the icon is drawn.
		World w = GetComponent<World>();
		
		//draw the edges of the world bounds
		if( w!=null ) { 
			// Four edges of the bottom face at yMin, then four of the top face at yMax, then the
			// four vertical edges joining matching corners.
			Gizmos.DrawLine( new Vector3( w.xMin, w.yMin, w.zMin), new Vector3( w.xMax, w.yMin, w.zMin ) );
			Gizmos.DrawLine( new Vector3( w.xMax, w.yMin, w.zMin), new Vector3(w.xMax, w.yMin, w.zMax ) );
			Gizmos.DrawLine( new Vector3( w.xMin, w.yMin, w.zMin), new Vector3(w.xMin, w.yMin, w.zMax ) );
			Gizmos.DrawLine( new Vector3( w.xMax, w.yMin, w.zMax), new Vector3(w.xMin, w.yMin, w.zMax ) );
			
			Gizmos.DrawLine( new Vector3( w.xMin, w.yMax, w.zMin), new Vector3( w.xMax, w.yMax, w.zMin ) );
			Gizmos.DrawLine( new Vector3( w.xMax, w.yMax, w.zMin), new Vector3(w.xMax, w.yMax, w.zMax ) );
			Gizmos.DrawLine( new Vector3( w.xMin, w.yMax, w.zMin), new Vector3(w.xMin, w.yMax, w.zMax ) );
			Gizmos.DrawLine( new Vector3( w.xMax, w.yMax, w.zMax), new Vector3(w.xMin, w.yMax, w.zMax ) );
			
			Gizmos.DrawLine( new Vector3( w.xMin, w.yMin, w.zMin), new Vector3(w.xMin, w.yMax, w.zMin ) );
			Gizmos.DrawLine( new Vector3( w.xMax, w.yMin, w.zMin), new Vector3(w.xMax, w.yMax, w.zMin ) );
			Gizmos.DrawLine( new Vector3( w.xMin, w.yMin, w.zMax), new Vector3(w.xMin, w.yMax, w.zMax ) );
			Gizmos.DrawLine( new Vector3( w.xMax, w.yMin, w.zMax), new Vector3(w.xMax, w.yMax, w.zMax ) );
		}
	}
		
}
