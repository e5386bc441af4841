// Stands in for Unity's engine: the scene, the frame loop, game time, the levels and the gizmos' output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	//the player: one global scene, played a frame at a time by the host
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroys = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		
		//open the build with its list of levels and load level 0, not playing yet
		public static void open( params Action[] levels ) {
			Application.levels = levels;
			Application.isPlaying = false;
			Time.frameCount = 0;
			Application.LoadLevel( 0 );
		}
		
		//one frame, in Unity's order
		public static void frame() {
			Application.isPlaying = true;
			//Start every behaviour not started yet, also those made meanwhile
			for( MonoBehaviour[] fresh; ( fresh = behaviours().Where( b => !b.started ).ToArray() ).Length > 0; ) {
				foreach( MonoBehaviour b in fresh ) { b.started = true; call( b, "Start" ); }
			}
			foreach( MonoBehaviour b in behaviours() ) { call( b, "Update" ); }
			//go on with the coroutines that are due; drop those of destroyed behaviours
			foreach( Coroutine c in coroutines.ToArray() ) {
				if( c.owner.destroyed ) { coroutines.Remove( c ); }
				else if( c.resumeAt <= Time.time ) { coroutines.Remove( c ); resume( c ); }
			}
			foreach( GameObject go in objects ) {
				Rigidbody body = go.GetComponent<Rigidbody>();
				if( body != null ) { body.position += body.velocity * Time.deltaTime; }
			}
			carryOutDestroys();
			Application.loadPending();
			Time.frameCount++;
		}
		
		//the editor's part: each behaviour in the scene that has OnDrawGizmos draws, starting in white
		public static void drawGizmos() {
			foreach( MonoBehaviour b in behaviours() ) { Gizmos.color = new Color( 1, 1, 1 ); call( b, "OnDrawGizmos" ); }
		}
		
		internal static MonoBehaviour[] behaviours() => objects.SelectMany( go => go.components.OfType<MonoBehaviour>() ).ToArray();
		
		//call the behaviour's own method of that name, if it has one
		internal static void call( MonoBehaviour b, string method ) {
			b.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic )?.Invoke( b, null );
		}
		
		//run the coroutine to its next yield
		internal static void resume( Coroutine c ) {
			if( c.routine.MoveNext() ) {
				// Only WaitForSeconds may be yielded here: yielding null throws, while Unity waits
				// one frame.
				c.resumeAt = Time.time + ( (WaitForSeconds)c.routine.Current ).seconds;
				coroutines.Add( c );
			}
		}
		
		//a destroyed object leaves the scene, a destroyed component its GameObject
		internal static void carryOutDestroys() {
			foreach( Object o in destroys ) {
				o.destroyed = true;
				if( o is GameObject go ) {
					objects.Remove( go );
					foreach( Component c in go.components ) { c.destroyed = true; }
				} else {
					( (Component)o ).gameObject.components.Remove( (Component)o );
				}
			}
			destroys.Clear();
		}
	}
	
	public static class Time {
		/// <summary>
		/// Fixed here, so game time is frameCount * 0.02; in Unity deltaTime varies from frame to
		/// frame.
		/// </summary>
		public const float deltaTime = 0.02f;	//fixed, a frame
		public static int frameCount { get; internal set; }
		public static float time => frameCount * deltaTime;
	}
	
	public static class Application {
		internal static Action[] levels;	//the scenes in the build, as the host registers them
		static int toLoad = -1;
		
		public static int loadedLevel { get; private set; }
		public static bool isPlaying { get; internal set; }
		
		//at the end of the frame; while not playing, at once
		public static void LoadLevel( int index ) {
			toLoad = index;
			if( !isPlaying ) { loadPending(); }
		}
		
		//destroy every object in the scene and build the level again
		internal static void loadPending() {
			if( toLoad < 0 ) { return; }
			Engine.destroys.AddRange( Engine.objects );
			Engine.carryOutDestroys();
			loadedLevel = toLoad;
			toLoad = -1;
			levels[loadedLevel]();
		}
	}
	
	//prints each shape instead of drawing it
	public static class Gizmos {
		public static Color color;
		
		public static void DrawWireSphere( Vector3 center, float radius ) { Console.WriteLine( $"gizmo wire sphere at {center}, radius {radius}, {color}" ); }
		public static void DrawLine( Vector3 from, Vector3 to ) { Console.WriteLine( $"gizmo line from {from} to {to}, {color}" ); }
		public static void DrawIcon( Vector3 center, string name ) { Console.WriteLine( $"gizmo icon {name} at {center}" ); }
	}
}
