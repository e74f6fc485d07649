// Plain stand-in of Photon PUN (classic): the cloud is held in-process (a room list the host may fill
// through PhotonHost); network replies come a frame later, offline ones at once; callbacks go as messages
// to every script; RPCs call the [RPC] methods of the view's scripts here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }
public enum PeerState { Uninitialized, PeerCreated, Connecting, Connected, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected }
public enum DisconnectCause { ExceptionOnConnect }

public class PhotonPlayer
{
	public int ID;
	public string name;
	public PhotonPlayer(int id, string name) { ID = id; this.name = name; }
	public bool isLocal { get { return this == PhotonNetwork.player; } }
}

public class RoomInfo
{
	public string name;
	public int playerCount;
	/// <summary>0: no limit.</summary>
	public int maxPlayers;
	public bool open = true;
	/// <summary>The level the room's master loaded, kept with the room while automaticallySyncScene is set.</summary>
	public string level;
	public RoomInfo(string name, int playerCount, int maxPlayers) { this.name = name; this.playerCount = playerCount; this.maxPlayers = maxPlayers; }
}
public class Room : RoomInfo { public Room(string name, int playerCount, int maxPlayers) : base(name, playerCount, maxPlayers) { } }
public class RoomOptions { public int maxPlayers; public bool isVisible = true; public bool isOpen = true; }
public class TypedLobby { }
/// <summary>
/// PhotonMessageInfo carries nothing here, unlike PUN, where it holds the sender and the send time.
/// </summary>
public class PhotonMessageInfo { }

public class PhotonStream
{
	List<object> data;
	int next;
	/// <summary>The host makes one: writing collects SendNext values, reading hands them back in order.</summary>
	public PhotonStream(bool write, object[] incoming) { isWriting = write; data = incoming == null ? new List<object>() : incoming.ToList(); }
	public bool isWriting { get; private set; }
	public bool isReading { get { return !isWriting; } }
	public int Count { get { return data.Count; } }
	public void SendNext(object value) { data.Add(value); }
	public object ReceiveNext() { return data[next++]; }
	public object[] ToArray() { return data.ToArray(); }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;
	public int ownerId;
	public int instantiationId;
	/// <summary>The script whose OnPhotonSerializeView the network calls, as the prefab holds it.</summary>
	public Component observed;
	/// <summary>Mine when this client owns it; a scene object (owner 0) belongs to the master client.</summary>
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); } }
	public PhotonPlayer owner { get { return PhotonHost.Player(ownerId); } }

	/// <summary>The network's call of the observed script: writing on the owner's client, reading on the others'.</summary>
	internal object[] Serialize(PhotonStream stream)
	{
		MethodInfo m = observed == null ? null : observed.GetType().GetMethod("OnPhotonSerializeView");
		if (m != null)
		{
			try { m.Invoke(observed, new object[] { stream, new PhotonMessageInfo() }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
		return stream.ToArray();
	}

	/// <summary>
	/// Every target runs on this client only and nothing is sent: Others and OthersBuffered call no
	/// method at all, MasterClient calls only when this client is master, and buffering just
	/// records a text entry, while PUN sends the call to the chosen clients and keeps buffered
	/// calls for players who join later.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (parameters == null) parameters = new object[0];
		if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered) PhotonHost.Buffered.Add(viewID + ":" + methodName);
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == methodName && x.IsDefined(typeof(RPC), true) && x.GetParameters().Length == parameters.Length);
			if (m == null) continue;
			found = true;
			try { m.Invoke(mb, parameters); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
		if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC] attribute!");
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

/// <summary>The host's side of the Photon stand-in: rooms that others hold, other players, and a refused connection.</summary>
public static class PhotonHost
{
	internal static List<RoomInfo> rooms = new List<RoomInfo>();
	internal static List<PhotonPlayer> players = new List<PhotonPlayer>();
	public static List<string> Buffered = new List<string>();
	/// <summary>What this client's own views wrote at the last send, by view id.</summary>
	public static Dictionary<int, object[]> Sent = new Dictionary<int, object[]>();
	/// <summary>When set, the next connection attempt fails.</summary>
	public static bool RefuseConnection;

	static PhotonHost() { Host.OnReset += Reset; }
	public static void Reset()
	{
		rooms.Clear(); players.Clear(); Buffered.Clear(); Sent.Clear(); RefuseConnection = false;
		PhotonNetwork.Reset();
	}
	public static void AddRoom(string name, int playerCount, int maxPlayers, string level = null) { rooms.Add(new RoomInfo(name, playerCount, maxPlayers) { level = level }); }
	public static void AddPlayer(int id, string name) { players.Add(new PhotonPlayer(id, name)); }
	internal static PhotonPlayer Player(int id)
	{
		if (id == PhotonNetwork.player.ID) return PhotonNetwork.player;
		return players.FirstOrDefault(p => p.ID == id) ?? new PhotonPlayer(id, "");
	}
	/// <summary>Hands what a player that others hold wrote to the local copy of that player's view.</summary>
	public static void Receive(PhotonView view, object[] written) { view.Serialize(new PhotonStream(false, written)); }
	/// <summary>Drops the connection, as a lost network does.</summary>
	public static void Disconnect() { PhotonNetwork.Disconnect(); }
}

public static class PhotonNetwork
{
	static bool offline;
	static PeerState state = PeerState.PeerCreated;
	static int lastViewId;
	static float nextSend;
	const float SendInterval = 0.1f;
	public static bool automaticallySyncScene;
	/// <summary>The version the last connection was made with.</summary>
	public static string gameVersion { get; private set; }
	public static PhotonPlayer player = new PhotonPlayer(1, "");
	public static Room room { get; private set; }
	public static bool isMasterClient { get; private set; }

	static PhotonNetwork() { Host.OnReset += PhotonHost.Reset; Host.OnFrame += Send; }
	internal static void Reset()
	{
		offline = false; state = PeerState.PeerCreated; lastViewId = 0; nextSend = 0; automaticallySyncScene = false;
		player = new PhotonPlayer(1, ""); room = null; isMasterClient = false; gameVersion = null;
	}

	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static bool connected { get { return offline || state == PeerState.JoinedLobby || state == PeerState.Joined; } }
	public static bool connecting { get { return state == PeerState.Connecting; } }
	public static PeerState connectionStateDetailed { get { return offline ? PeerState.ConnectedToMaster : state; } }
	/// <summary>
	/// A fixed address while connected online, unlike PUN, which reports the server the client is
	/// actually connected to.
	/// </summary>
	public static string ServerAddress { get { return connected && !offline ? "app.stand-in:5055" : ""; } }
	public static int countOfRooms { get { return PhotonHost.rooms.Count; } }
	public static int countOfPlayers { get { return PhotonHost.rooms.Sum(r => r.playerCount) + (connected && room == null ? 1 : 0); } }
	public static RoomInfo[] GetRoomList() { return PhotonHost.rooms.ToArray(); }

	/// <summary>At the send rate, in a room: the own views' observed scripts write, and what they wrote is kept to send.</summary>
	static void Send()
	{
		// Nothing leaves the process: what the own views write is only stored in PhotonHost.Sent,
		// while PUN sends it to the other players in the room.
		if (room == null || Time.time < nextSend) return;
		nextSend = Time.time + SendInterval;
		foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType<PhotonView>())
		{
			if (v.isMine && v.observed != null) PhotonHost.Sent[v.viewID] = v.Serialize(new PhotonStream(true, null));
		}
	}

	static void Callback(string message, params object[] args) { Host.Broadcast(message, args); }
	/// <summary>A reply of the cloud: a frame later, or at once offline.</summary>
	static void Reply(Action act) { if (offline) act(); else Host.Later(act); }

	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline) return;
			offline = value;
			room = null;
			isMasterClient = false;
			if (value) Callback("OnConnectedToMaster");
		}
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (offline) return false;
		PhotonNetwork.gameVersion = gameVersion;
		state = PeerState.Connecting;
		Host.Later(() =>
		{
			if (PhotonHost.RefuseConnection)
			{
				state = PeerState.Disconnected;
				Callback("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				return;
			}
			state = PeerState.JoinedLobby;
			Callback("OnConnectedToPhoton");
			Callback("OnJoinedLobby");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (offline) { offline = false; room = null; Reply(() => Callback("OnDisconnectedFromPhoton")); return; }
		if (state == PeerState.PeerCreated || state == PeerState.Disconnected) return;
		LeaveOwnRoom();
		state = PeerState.Disconnected;
		Host.Later(() => Callback("OnDisconnectedFromPhoton"));
	}

	static void LeaveOwnRoom()
	{
		if (room == null) return;
		RoomInfo held = PhotonHost.rooms.FirstOrDefault(r => r.name == room.name);
		if (held != null && --held.playerCount <= 0) PhotonHost.rooms.Remove(held);
		room = null;
		isMasterClient = false;
	}

	public static bool CreateRoom(string roomName) { return CreateRoom(roomName, new RoomOptions(), null); }
	public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
	{
		if (!connected || room != null) { Debug.LogError("CreateRoom failed: not connected or already in a room"); return false; }
		Reply(() =>
		{
			if (!offline && PhotonHost.rooms.Any(r => r.name == roomName)) { Callback("OnPhotonCreateRoomFailed"); return; }
			room = new Room(roomName, 1, options == null ? 0 : options.maxPlayers);
			isMasterClient = true;
			if (!offline) PhotonHost.rooms.Add(room);
			state = PeerState.Joined;
			Callback("OnCreatedRoom");
			Callback("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!connected || room != null) { Debug.LogError("JoinRoom failed: not connected or already in a room"); return false; }
		Reply(() =>
		{
			RoomInfo r = PhotonHost.rooms.FirstOrDefault(x => x.name == roomName);
			if (r == null || !r.open || (r.maxPlayers > 0 && r.playerCount >= r.maxPlayers)) { Callback("OnPhotonJoinRoomFailed"); return; }
			Enter(r);
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (!connected || room != null) { Debug.LogError("JoinRandomRoom failed: not connected or already in a room"); return false; }
		Reply(() =>
		{
			RoomInfo r = PhotonHost.rooms.FirstOrDefault(x => x.open && (x.maxPlayers == 0 || x.playerCount < x.maxPlayers));
			if (r == null) { Callback("OnPhotonRandomJoinFailed"); return; }
			Enter(r);
		});
		return true;
	}

	static void Enter(RoomInfo r)
	{
		r.playerCount++;
		room = new Room(r.name, r.playerCount, r.maxPlayers);
		isMasterClient = false;
		state = PeerState.Joined;
		Callback("OnJoinedRoom");
		if (automaticallySyncScene && r.level != null) Application.LoadLevel(r.level);
	}

	public static bool LeaveRoom()
	{
		if (room == null) return false;
		LeaveOwnRoom();
		if (!offline) state = PeerState.JoinedLobby;
		Reply(() => Callback("OnLeftRoom"));
		return true;
	}

	public static void LoadLevel(string level)
	{
		if (automaticallySyncScene && isMasterClient && room != null) room.level = level;
		Application.LoadLevel(level);
	}
	/// <summary>
	/// Loading by index does not record the level for automaticallySyncScene here, unlike the name
	/// overload above and unlike PUN, which syncs either form.
	/// </summary>
	public static void LoadLevel(int level) { Application.LoadLevel(level); }

	/// <summary>
	/// The group argument is ignored, unlike PUN, which puts the new views in that interest group.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Spawn(prefabName, position, rotation, player.ID);
	}
	/// <summary>
	/// The group and data arguments are ignored, unlike PUN, which sends the data with the
	/// instantiation for the new object's views to read.
	/// </summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!isMasterClient) { Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client should be the MasterClient."); return null; }
		return Spawn(prefabName, position, rotation, 0);
	}
	/// <summary>The prefab's views get their ids before the clone is made, so its Awake sees them.</summary>
	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner)
	{
		if (!connected) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room."); return null; }
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder."); return null; }
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		int instantiation = ++lastViewId;
		foreach (PhotonView v in views) { v.viewID = v == views.FirstOrDefault() ? instantiation : ++lastViewId; v.ownerId = owner; v.instantiationId = instantiation; }
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView v in views) { v.viewID = 0; v.ownerId = 0; v.instantiationId = 0; }
		return go;
	}

	public static void Destroy(GameObject go)
	{
		PhotonView v = go ? go.GetComponent<PhotonView>() : null;
		if (v != null && !v.isMine && !isMasterClient) { Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + v); return; }
		// Only the local copy is destroyed, unlike PUN, which removes the object on every client
		// in the room.
		UnityEngine.Object.Destroy(go);
	}
}
