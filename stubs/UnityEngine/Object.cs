// Stand-in for the Unity engine: objects, game objects and components, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object counts as null, as in Unity.
		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a ? a : null, b ? b : null); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			return Copy(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copy(original, t => { t.position = position; t.rotation = rotation; });
		}

		// Copies the whole hierarchy into the current world and points the references inside it at the copies.
		static Object Copy(Object original, Action<Transform> place)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original as GameObject ?? ((Component)original).gameObject, null, map);
			if (place != null)
				place(copy.transform);
			foreach (Component c in map.Values.OfType<Component>())
			{
				if (c is Renderer r)
					r.material = (Material)r.material.MemberwiseClone();
				// Only MonoBehaviour fields that hold an Object or an Object[] are pointed at the
				// copies; Unity also remaps such references inside lists and in built-in
				// components.
				for (Type t = c.GetType(); c is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c);
						if (value is Object o && map.ContainsKey(o))
							f.SetValue(c, map[o]);
						else if (value is Object[] array)
						{
							var mapped = (Object[])array.Clone();
							for (int i = 0; i < mapped.Length; i++)
								if (mapped[i] is Object e && map.ContainsKey(e))
									mapped[i] = map[e];
							f.SetValue(c, mapped);
						}
					}
			}
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToList())
				World.Send(b, "Awake");
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Component c in source.components.Skip(1))
			{
				// MemberwiseClone copies every field, including private ones and their current
				// values; Unity's Instantiate copies only serialized fields, so there a
				// non-serialized field starts from its initial value.
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Destroys at the end of the frame of the object's world; null is let be.
		public static void Destroy(Object obj)
		{
			if (obj)
				(obj as GameObject ?? ((Component)obj).gameObject).world.toDestroy.Add(obj);
		}

		/// <summary>
		/// Removal sends no OnDisable or OnDestroy, unlike Unity, which calls them on each
		/// destroyed script.
		/// </summary>
		internal static void Remove(Object obj)
		{
			obj.destroyed = true;
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				return;
			}
			var go = (GameObject)obj;
			foreach (Transform child in go.transform.children.ToList())
				Remove(child.gameObject);
			go.components.ForEach(c => c.destroyed = true);
			go.world.objects.Remove(go);
			if (go.transform.parentTransform != null)
				go.transform.parentTransform.children.Remove(go.transform);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal World world;

		// Made while no world is current, the object is a prefab.
		public GameObject(string name)
		{
			this.name = name;
			world = World.current;
			if (world != null)
				world.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (world != null)
				World.Send(c, "Awake");
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public static GameObject Find(string name)
		{
			// Matches the exact name among the current world's objects; Unity's Find also accepts
			// a path and skips inactive objects.
			return World.current.objects.FirstOrDefault(o => o.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return World.current.objects.Where(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so changing it sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			gameObject.world.StartCoroutine(this, routine);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.gameObject.name == name);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * point;
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// Turns forward (+z) at the point, with no roll.
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
			rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}
}
