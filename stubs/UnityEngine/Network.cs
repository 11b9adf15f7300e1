// Stand-in for the Unity engine: its network, as a loopback between the worlds of one process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode { Others, OthersBuffered, All, AllBuffered }

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	public struct NetworkPlayer { }

	// A view id, owned by the world that allocated it.
	public struct NetworkViewID
	{
		internal int id;
		internal World owner;

		public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
	}

	public class NetworkView : Behaviour
	{
		internal int id;
		internal bool owned;

		public bool isMine { get { return owned; } }

		public NetworkViewID viewID { set { id = value.id; owned = value.owner == gameObject.world; } }

		// Calls the [RPC] method on each copy, with that copy's world current; Others modes skip the sender.
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			foreach (NetworkView copy in Network.Copies(this))
				if (mode == RPCMode.All || mode == RPCMode.AllBuffered || copy != this)
					foreach (MonoBehaviour script in copy.gameObject.components.OfType<MonoBehaviour>().ToList())
					{
						MethodInfo method = World.Method(script.GetType(), name);
						if (method != null && method.IsDefined(typeof(RPC)))
							copy.gameObject.world.Run(() => World.Invoke(method, script, args));
					}
		}
	}

	public static class Network
	{
		static readonly Dictionary<int, World> servers = new Dictionary<int, World>();
		static int lastViewId;

		public static bool isServer { get { return World.current.server == World.current; } }
		public static bool isClient { get { return World.current.server != null && !isServer; } }
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[isServer ? World.current.clients.Count : isClient ? 1 : 0]; } }

		public static void InitializeServer(int connections, int listenPort, bool useNat)
		{
			servers[listenPort] = World.current;
			World.current.server = World.current;
			World.current.Broadcast("OnServerInitialized");
		}

		// Links this world to the one serving the port, whatever the address.
		public static void Connect(string IP, int remotePort)
		{
			World host = servers[remotePort], me = World.current;
			me.server = host;
			host.clients.Add(me);
			me.Broadcast("OnConnectedToServer");
			host.Broadcast("OnPlayerConnected", new NetworkPlayer());
		}

		// Makes the object in every linked world; each NetworkView in it gets one new id, owned in the caller's world.
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			World me = World.current;
			Object mine = null;
			int first = lastViewId;
			foreach (World world in Linked(me))
				world.Run(() =>
				{
					Object copy = Object.Instantiate(prefab, position, rotation);
					lastViewId = first;
					foreach (NetworkView view in Tree(copy as GameObject ?? ((Component)copy).gameObject).SelectMany(o => o.components).OfType<NetworkView>())
					{
						view.id = ++lastViewId;
						view.owned = world == me;
					}
					if (world == me)
						mine = copy;
				});
			return mine;
		}

		public static NetworkViewID AllocateViewID()
		{
			return new NetworkViewID { id = ++lastViewId, owner = World.current };
		}

		public static void Destroy(GameObject gameObject)
		{
			foreach (NetworkView copy in Copies(gameObject.GetComponent<NetworkView>()))
				Object.Destroy(copy.gameObject);
		}

		static IEnumerable<GameObject> Tree(GameObject root)
		{
			return new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		static IEnumerable<World> Linked(World world)
		{
			return world.server == null ? new[] { world } : new[] { world.server }.Concat(world.server.clients);
		}

		// A view that Network.Instantiate never gave an id is owned nowhere and reaches itself alone.
		internal static List<NetworkView> Copies(NetworkView view)
		{
			if (view.id == 0)
				return new List<NetworkView> { view };
			return Linked(view.gameObject.world).SelectMany(w => w.Components<NetworkView>()).Where(v => v.id == view.id).ToList();
		}

		// Each copy takes the local position and rotation of the owner's copy.
		internal static void Sync(World world)
		{
			foreach (NetworkView view in world.Components<NetworkView>().Where(v => v.id != 0 && !v.owned).ToList())
			{
				NetworkView owner = Copies(view).FirstOrDefault(v => v.owned);
				if (owner != null)
				{
					view.transform.localPosition = owner.transform.localPosition;
					view.transform.localRotation = owner.transform.localRotation;
				}
			}
		}
	}
}
