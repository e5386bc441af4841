// Stands in for Unity's engine: the object model, Instantiate and Destroy, components and coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		
		//clone the original's whole GameObject into the scene and return the clone's matching component
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ) {
			GameObject source = original as GameObject ?? ( (Component)original ).gameObject;
			GameObject clone = new GameObject( source.name + "(Clone)" ) { tag = source.tag };
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach( Component c in source.components.Skip( 1 ) ) {
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				if( copy is MonoBehaviour b ) { b.started = false; }
				clone.components.Add( copy );
			}
			return original is GameObject ? clone : clone.components[source.components.IndexOf( (Component)original )];
		}
		
		//takes effect at the end of the frame
		public static void Destroy( Object obj ) { Engine.destroys.Add( obj ); }
	}
	
	public class GameObject : Object {
		public string name;
		/// <summary>
		/// Empty by default here, where Unity gives "Untagged"; any string may be set, while Unity
		/// throws for a tag not defined.
		/// </summary>
		public string tag = "";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		
		//a new GameObject is in the scene
		public GameObject( string name ) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add( this );
		}
		
		//a prefab stays outside the scene: never started, updated or found by tag; only its clones are in the scene
		public static GameObject prefab( string name ) {
			GameObject go = new GameObject( name );
			Engine.objects.Remove( go );
			return go;
		}
		
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add( c );
			return c;
		}
		
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		
		public static GameObject FindWithTag( string tag ) => Engine.objects.Find( go => go.tag == tag );
		public static GameObject[] FindGameObjectsWithTag( string tag ) => Engine.objects.FindAll( go => go.tag == tag ).ToArray();
	}
	
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
	}
	
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		
		public void LookAt( Vector3 point ) { rotation = Quaternion.LookRotation( point - position ); }
		public Vector3 TransformDirection( Vector3 direction ) => rotation * direction;
	}
	
	//the frame moves it by its velocity, no gravity
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 position { get => transform.position; set => transform.position = value; }
	}
	
	//Start, Update and OnDrawGizmos are found by name
	public class MonoBehaviour : Component {
		internal bool started;
		
		//run the routine at once to its first yield; the frame goes on with it once it is due
		public void StartCoroutine( IEnumerator routine ) { Engine.resume( new Coroutine { owner = this, routine = routine } ); }
	}
	
	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}
	
	public class WaitForSeconds {
		internal float seconds;
		
		public WaitForSeconds( float seconds ) { this.seconds = seconds; }
	}
}
