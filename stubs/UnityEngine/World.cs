// Stand-in for the Unity engine: a running game (a world) and its frame loop. The host (the example or a test)
// makes a world, builds its scene while it is current, holds its input, clicks its buttons and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// An effect that plays for duration seconds, then removes its object.
	public class ParticleSystem : MonoBehaviour
	{
		public float duration = 1;
		float played;

		void Update()
		{
			played += Time.deltaTime;
			if (played >= duration)
				Destroy(gameObject);
		}
	}

	public class World
	{
		public const float step = 0.02f;
		public static World current;

		public readonly List<GameObject> objects = new List<GameObject>();
		public readonly Dictionary<string, float> input = new Dictionary<string, float>();
		public readonly List<Drawing> drawn = new List<Drawing>();
		public string click;
		public float time;
		public bool lockCursor;

		internal readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
		internal World server;
		internal readonly List<World> clients = new List<World>();
		internal readonly List<Object> toDestroy = new List<Object>();
		internal HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		readonly List<(MonoBehaviour owner, IEnumerator steps, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The new world is current, so that the scene can be built in it.
		public World()
		{
			current = this;
		}

		// One frame: Start, FixedUpdate, physics, Start of what physics made, Update, coroutines, OnGUI, then the destroys.
		public void Frame()
		{
			Run(() =>
			{
				time += step;
				Network.Sync(this);
				StartNew();
				Each("FixedUpdate");
				Physics.Step(this);
				StartNew();
				Each("Update");
				foreach (var routine in routines.ToList())
					if (routine.wake <= time + step / 2)
						Advance(routine);
				drawn.Clear();
				GUI.color = Color.white;
				Each("OnGUI");
				click = null;
				foreach (Object o in toDestroy.ToList())
					Object.Remove(o);
				toDestroy.Clear();
			});
		}

		internal void Run(Action action)
		{
			World last = current;
			current = this;
			try
			{
				action();
			}
			finally
			{
				current = last;
			}
		}

		internal IEnumerable<T> Components<T>()
		{
			return objects.SelectMany(o => o.components).OfType<T>();
		}

		void StartNew()
		{
			foreach (MonoBehaviour b in Components<MonoBehaviour>().ToList())
				if (!b.started && b.enabled)
				{
					b.started = true;
					Send(b, "Start");
				}
		}

		void Each(string message)
		{
			foreach (MonoBehaviour b in Components<MonoBehaviour>().ToList())
				if (b.started && b.enabled)
					Send(b, message);
		}

		internal void Tell(GameObject target, string message, params object[] args)
		{
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
				Send(b, message, args);
		}

		internal void Broadcast(string message, params object[] args)
		{
			Run(() => objects.ToList().ForEach(o => Tell(o, message, args)));
		}

		internal void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Advance((owner, steps, 0));
		}

		void Advance((MonoBehaviour owner, IEnumerator steps, float wake) routine)
		{
			routines.Remove(routine);
			if (!routine.owner || !routine.steps.MoveNext())
				return;
			var wait = routine.steps.Current as WaitForSeconds;
			routines.Add((routine.owner, routine.steps, time + (wait == null ? 0 : wait.seconds)));
		}

		// A message goes to the most derived method of that name, private ones included.
		internal static void Send(Component target, string message, params object[] args)
		{
			MethodInfo method = Method(target.GetType(), message);
			if (method != null)
				Invoke(method, target, method.GetParameters().Length == 0 ? null : args);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo found;
			if (!methods.TryGetValue((type, name), out found))
			{
				for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
				methods[(type, name)] = found;
			}
			return found;
		}

		internal static void Invoke(MethodInfo method, object target, object[] args)
		{
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
