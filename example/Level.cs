// The host's part: level 0, the scene that a Unity scene would hold, built in code.
using UnityEngine;

public static class Level {
	//the flock's manager and the predator of the level built last
	public static BoidManager manager;
	public static AttackBoid predator;
	
	/// <summary>
	/// Level 0 registers this, so every reload runs it again and manager and predator then point at
	/// the new objects.
	/// </summary>
	public static void build( int numBoids, int speed ) {
		GameObject world = new GameObject( "World" );
		world.AddComponent<World>();
		world.AddComponent<WorldGizmo>();
		
		new GameObject( "Ground" ) { tag = "Ground" };
		
		// The template boid is kept out of the scene, so it never starts or updates and tag
		// searches find only its clones.
		GameObject boid = GameObject.prefab( "Boid" );
		boid.AddComponent<Rigidbody>();
		
		GameObject flock = new GameObject( "BoidManager" ) { tag = "BoidManager" };
		flock.transform.position = new Vector3( 0, 100, 0 );
		manager = flock.AddComponent<BoidManager>();
		manager.prefab = boid.AddComponent<Boid>();
		manager.numBoids = numBoids;
		flock.AddComponent<BoidManagerGizmo>();
		
		GameObject attack = new GameObject( "AttackBoid" );
		attack.transform.position = new Vector3( 0, 60, 0 );
		predator = attack.AddComponent<AttackBoid>();
		predator.speed = speed;
		attack.AddComponent<AttackBoidGizmo>();
	}
}
