// The jobs of Program, played through level 0 as the example builds it. The scene is one global: no parallel tests.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test opens the build afresh. That destroys the previous test's objects and reassigns
/// Level's statics, so no test sees another's scene.
/// </summary>
public class JobTests {
	/// <summary>
	/// Read through Level on each access, so after a reload these give the newly built manager and
	/// predator, which reloadsTheLevelOnceTheFlockIsGone relies on.
	/// </summary>
	static BoidManager manager => Level.manager;
	static AttackBoid predator => Level.predator;
	/// <summary>
	/// Looked up by tag at each use, so it finds whichever World the current load made.
	/// </summary>
	static World world => GameObject.FindWithTag( "WorldData" ).GetComponent<World>();
	
	//load level 0 and play its first frame
	static void start( int numBoids, int speed ) {
		Engine.open( () => Level.build( numBoids, speed ) );
		// Start runs only inside a frame, so tests that need the spawned flock call this rather
		// than Engine.open alone.
		Engine.frame();
	}
	
	static void play( float seconds ) {
		// play( 1.5f ) runs 75 frames. Rounding rather than truncating keeps a quotient such as
		// 30.9999 from losing a frame.
		for( int end = Time.frameCount + (int)Math.Round( seconds / Time.deltaTime ); Time.frameCount < end; ) { Engine.frame(); }
	}
	
	static void playUntil( Func<bool> done, float seconds ) {
		// Truncates where play rounds, so the limit is at most seconds/deltaTime frames. done is
		// checked before each frame, so a condition that is already true plays none, and the final
		// assert fails the test if the limit ran out first.
		for( int end = Time.frameCount + (int)( seconds / Time.deltaTime ); !done() && Time.frameCount < end; ) { Engine.frame(); }
		Assert.True( done() );
	}
	
	/// <summary>
	/// Allows a distance of 1e-3, since the float vector and quaternion math of the stubs is not
	/// exact.
	/// </summary>
	static void near( Vector3 expected, Vector3 actual ) { Assert.True( ( expected - actual ).magnitude < 1e-3f, $"{expected} != {actual}" ); }
	
	static bool inBounds( Vector3 p ) {
		World w = world;
		// Inclusive at both ends of every axis.
		return p.x >= w.xMin && p.x <= w.xMax && p.y >= w.yMin && p.y <= w.yMax && p.z >= w.zMin && p.z <= w.zMax;
	}
	
	[Fact]
	public void spawnsTheFlockAroundTheManager() {
		start( 12, 8 );
		// The flock is counted three ways: the manager's list, the tag search (which sees only
		// scene objects, not the prefab), and distinct GameObjects, so no boid is listed twice.
		Assert.Equal( 12, manager.boidList.Count );
		Assert.Equal( 12, GameObject.FindGameObjectsWithTag( "Boid" ).Length );
		Assert.Equal( 12, manager.boidList.Select( b => b.gameObject ).Distinct().Count() );
		foreach( Boid boid in manager.boidList ) {
			//spawned within spawnRadius, then moved for one frame
			Assert.True( ( boid.transform.position - manager.transform.position ).magnitude <= manager.spawnRadius + manager.maxVelocity * Time.deltaTime );
			Assert.Same( manager.transform, boid.transform.parent );
			Assert.Same( manager, boid.controller );
			Assert.Equal( "Boid", boid.tag );
		}
	}
	
	[Fact]
	public void steersTheFlockEvery02To06Seconds() {
		start( 10, 8 );
		predator.transform.position = new Vector3( 0, 1000, 0 );	//out of reach: no meal
		// Zero stands for the frame played in start, so a boid's first gap is counted from there.
		int[] lastSteer = new int[10];
		for( int frame = 1; frame < 150; frame++ ) {
			Vector3[] positions = manager.boidList.Select( b => b.rigidbody.position ).ToArray();
			Vector3[] velocities = manager.boidList.Select( b => b.rigidbody.velocity ).ToArray();
			Engine.frame();
			// Compared with the values from before the frame, so the centre and velocity must be
			// averaged before Engine.frame moves the bodies.
			near( positions.Aggregate( ( a, b ) => a + b ) / 10, manager.boidCenter );
			near( velocities.Aggregate( ( a, b ) => a + b ) / 10, manager.boidVelocity );
			for( int i = 0; i < 10; i++ ) {
				Rigidbody body = manager.boidList[i].rigidbody;
				Assert.InRange( body.velocity.magnitude, manager.minVelocity - 1e-3f, manager.maxVelocity + 1e-3f );
				// The boid must face where it flies.
				near( body.velocity.normalized, body.transform.rotation * Vector3.forward );
				// Uses the new velocity, because Engine.frame runs Update and the coroutines
				// before it moves the bodies.
				near( positions[i] + body.velocity * Time.deltaTime, body.position );
				// Any exact change of velocity counts as a steering.
				if( body.velocity != velocities[i] ) {
					// The gap is frames times 0.02 s, so from 10 to 31 frames. For example,
					// steerings at frames 5 and 20 give 0.3 s.
					Assert.InRange( ( frame - lastSteer[i] ) * Time.deltaTime, 0.2f - 1e-4f, 0.62f + 1e-4f );
					lastSteer[i] = frame;
				}
			}
		}
	}
	
	[Fact]
	public void steersByTheBoundsGroundAndSeparationRules() {
		start( 1, 8 );
		Boid boid = manager.boidList[0];
		//outside the bounds in x and z, below minDistGround
		manager.minDistGround = 50;
		boid.rigidbody.position = new Vector3( 300, 30, -300 );
		boid.rigidbody.velocity = new Vector3( 15, -5, -5 );
		// 75 frames; with gaps of at most 31 frames, that allows at least two steerings.
		play( 1.5f );
		Assert.True( boid.rigidbody.velocity.x < 0 && boid.rigidbody.velocity.y > 0 && boid.rigidbody.velocity.z > 0 );
		
		//two boids closer than minDist in x move apart in x
		start( 2, 8 );
		Boid left = manager.boidList[0], right = manager.boidList[1];
		left.rigidbody.position = new Vector3( 0, 100, 0 );
		right.rigidbody.position = new Vector3( 1, 100, 0 );
		left.rigidbody.velocity = right.rigidbody.velocity = new Vector3( 0, 0, 15 );
		// 31 frames, the longest gap allowed above, so each boid steers at least once.
		play( 0.62f );
		Assert.True( left.rigidbody.velocity.x < 0 && right.rigidbody.velocity.x > 0 );
	}
	
	[Fact]
	public void keepsTheSpeedBetweenTheLimits() {
		start( 1, 8 );
		predator.transform.position = new Vector3( 0, 1000, 0 );
		Rigidbody body = manager.boidList[0].rigidbody;
		//up to maxVelocity at the next steering
		body.velocity = new Vector3( 300, 0, 0 );
		playUntil( () => body.velocity.x != 300, 0.62f );
		Assert.Equal( manager.maxVelocity, body.velocity.magnitude, 3 );
		// Nonzero, so normalized still gives a direction rather than zero.
		Vector3 slow = body.velocity = new Vector3( 0, 0.01f, 0 );
		playUntil( () => body.velocity != slow, 0.62f );
		Assert.Equal( manager.minVelocity, body.velocity.magnitude, 3 );
	}
	
	[Fact]
	public void eatsABoidThenRests10Seconds() {
		start( 3, 25 );
		Assert.Equal( "AttackBoid", predator.tag );
		// Speed 25 with 3 boids; the test allows up to 60 s for the first meal.
		playUntil( () => predator.isFull, 60 );
		// The eaten boid must leave both the manager's list and the scene.
		Assert.Equal( 2, manager.boidList.Count );
		Assert.Equal( 2, GameObject.FindGameObjectsWithTag( "Boid" ).Length );
		Assert.Null( predator.target );
		Assert.True( inBounds( predator.targetPos ) );
		//once there, it stays by its destination while resting
		predator.transform.position = predator.targetPos + new Vector3( 1, 0, 0 );
		// Counted from the frame it became full: after 9.9 s it is still full, and after 10.1 s in
		// all it is not.
		play( 9.9f );
		Assert.True( ( predator.transform.position - predator.targetPos ).magnitude < 6 );
		Assert.True( predator.isFull );
		play( 0.2f );
		Assert.False( predator.isFull );
	}
	
	[Fact]
	public void chasesTheClosestOfTwoBoids() {
		start( 2, 8 );
		Boid first = manager.boidList[0], second = manager.boidList[1];
		Vector3 from = predator.transform.position;
		first.rigidbody.position = from + new Vector3( 0, 0, 30 );
		// After start's frame the second boid is 20 away and the first 30, so the closer second
		// one must be chosen.
		second.rigidbody.position = from + new Vector3( 0, 20, 0 );
		Engine.frame();
		Assert.Same( second.gameObject, predator.target );
		//it heads for it at its speed
		near( from + ( predator.targetPos - from ).normalized * predator.speed * Time.deltaTime, predator.transform.position );
		
		// The first boid is now 10 away, closer than the second, so the target must switch within
		// one frame.
		first.rigidbody.position = predator.transform.position + new Vector3( 10, 0, 0 );
		Engine.frame();
		Assert.Same( first.gameObject, predator.target );
	}
	
	[Fact]
	public void wandersInsideTheBoundsWithNoBoidLeft() {
		start( 0, 25 );
		// The test takes a nonzero targetPos to mean that the first wander point has been chosen.
		playUntil( () => predator.targetPos != Vector3.zero, 10 );
		Vector3 first = predator.targetPos;
		Assert.True( inBounds( first ) );
		Assert.Null( predator.target );
		//once there, the next random point
		predator.transform.position = first + new Vector3( 1, 0, 0 );
		// One unit from its point, a single frame is enough to pick a new one.
		Engine.frame();
		Assert.NotEqual( first, predator.targetPos );
		Assert.True( inBounds( predator.targetPos ) );
	}
	
	[Fact]
	public void reloadsTheLevelOnceTheFlockIsGone() {
		start( 2, 25 );
		Assert.Equal( "WorldData", world.tag );
		BoidManager first = manager;
		// manager changes only when the reload runs Level.build again.
		playUntil( () => manager != first, 120 );
		Assert.Empty( first.boidList );
		// The new flock spawns in its Start, which needs one more frame.
		Engine.frame();
		Assert.Equal( 2, manager.boidList.Count );
		// The reload destroyed the old objects, so only the new manager carries the tag.
		Assert.Equal( new[] { manager.gameObject }, GameObject.FindGameObjectsWithTag( "BoidManager" ) );
	}
	
	[Fact]
	public void noReloadWhileAnyManagerHasABoid() {
		Engine.open( () => {
			Level.build( 1, 8 );
			// A second manager with no boids, so the first one alone still has a boid.
			new GameObject( "Empty" ) { tag = "BoidManager" }.AddComponent<BoidManager>().numBoids = 0;
		} );
		Engine.frame();
		BoidManager first = manager;
		// Called directly, without waiting for the world to check on its own; the next frame would
		// carry out any reload.
		world.checkRestart();
		Engine.frame();
		Assert.Same( first, manager );
		Assert.Equal( 2, GameObject.FindGameObjectsWithTag( "BoidManager" ).Length );
	}
	
	//what the editor's gizmo pass prints
	static string drawGizmos() {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Console is redirected only for the gizmo pass, then restored for the test runner.
		Console.SetOut( output );
		Engine.drawGizmos();
		Console.SetOut( console );
		return output.ToString();
	}
	
	[Fact]
	public void drawsTheGizmosBeforeAndWhilePlaying() {
		// No frame is played, so the gizmos are drawn before any Start and while not playing.
		Engine.open( () => Level.build( 3, 8 ) );
		string before = drawGizmos();
		play( 1 );
		string playing = drawGizmos();
		World w = world;
		// The eight corners of the bounds.
		Vector3[] corners = ( from x in new[] { w.xMin, w.xMax } from y in new[] { w.yMin, w.yMax } from z in new[] { w.zMin, w.zMax } select new Vector3( x, y, z ) ).ToArray();
		foreach( string drawn in new[] { before, playing } ) {
			Assert.Contains( $"gizmo icon world.png at {w.transform.position}", drawn );
			//the 12 edges: corners that differ in one axis
			Assert.Equal( 12, drawn.Split( '\n' ).Count( line => line.StartsWith( "gizmo line" ) ) );
			foreach( Vector3 a in corners ) {
				// Each corner has three neighbours: 24 ordered pairs, so each of the 12 edges is
				// matched from both ends.
				foreach( Vector3 b in corners.Where( c => new[] { c.x != a.x, c.y != a.y, c.z != a.z }.Count( d => d ) == 1 ) ) {
					Assert.True( drawn.Contains( $"from {a} to {b}," ) || drawn.Contains( $"from {b} to {a}," ), $"no edge {a} {b}" );
				}
			}
		}
		// Before playing, the manager shows only its green spawn sphere.
		Assert.Contains( $"gizmo wire sphere at {manager.transform.position}, radius {manager.spawnRadius}, {Color.green}", before );
		Assert.DoesNotContain( Color.red.ToString(), before );
		// While playing, the red sphere follows the flock's centre and replaces the spawn sphere.
		Assert.Contains( $"gizmo wire sphere at {manager.boidCenter}, radius 1.5, {Color.red}", playing );
		Assert.DoesNotContain( $"radius {manager.spawnRadius}", playing );
		Assert.Contains( $"gizmo wire sphere at {predator.targetPos}, radius 4, {Color.blue}", playing );
		Assert.Contains( $"gizmo wire sphere at {predator.targetPos}, radius 1, {Color.green}", playing );
	}
}
