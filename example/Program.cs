// The host's part: registers level 0, loads it and plays it, printing the state once every second of game time,
// and draws the gizmos before it plays and at the end.
// Arguments, all optional: seconds of game time to play (60), numBoids (30), the predator's speed (8).
using System;
using System.Linq;
using UnityEngine;

float seconds = args.Length > 0 ? float.Parse( args[0] ) : 60;
int numBoids = args.Length > 1 ? int.Parse( args[1] ) : 30;
int speed = args.Length > 2 ? int.Parse( args[2] ) : 8;

Engine.open( () => {
	Level.build( numBoids, speed );
	Console.WriteLine( $"{Time.time:F2}s: level {Application.loadedLevel} loaded" );
} );
Console.WriteLine( "gizmos before playing:" );
Engine.drawGizmos();
while( Time.time < seconds ) {
	Engine.frame();
	// A frame is 0.02 s of game time, so every 50th frame prints once a second.
	if( Time.frameCount % 50 == 0 ) {
		BoidManager manager = Level.manager;
		AttackBoid predator = Level.predator;
		// An empty flock reports 0, since Average throws on an empty sequence.
		float meanSpeed = manager.boidList.Count == 0 ? 0 : manager.boidList.Average( b => b.rigidbody.velocity.magnitude );
		Console.WriteLine( $"{Time.time:F0}s: {manager.boidList.Count} boids, centre {manager.boidCenter}, mean speed {meanSpeed:F1}, "
			+ $"predator at {predator.transform.position}{( predator.isFull ? ", full" : "" )}" );
	}
}
Console.WriteLine( $"gizmos at {Time.time:F0}s:" );
Engine.drawGizmos();
