// A plain stand-in for a device: the Bluetooth LE radio plug-in (BluetoothLEHardwareInterface),
// written for this project from what its caller src/ArduinoAdapterBluetoothLE.cs uses. There is
// no radio: the host (start/, tests) adds the peripherals that are in range (AddPeripheral), sends
// what a subscribed characteristic notifies (Notify, NotifyText) and reads what the game did with
// the radio (Initialized, Scanning, ConnectedAddress, IsSubscribed). Reset() clears it all.
//
// Answers come synchronously, inside the call that asks for them (Initialize, each peripheral of a
// scan, connect + services + characteristics, subscribed), as the caller is a MonoBehaviour on the
// main thread. Only a link going down (DisconnectPeripheral, DeInitialize) is reported on the next
// engine frame (before Update), as the radio would: the caller's disconnect action starts a new
// scan, which must not run inside the call that is shutting the radio down.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BluetoothLEHardwareInterface
{
	class Peripheral
	{
		public string name;
		public string address;
		public List<string> services = new List<string> ();
		public Dictionary<string, List<string>> characteristics = new Dictionary<string, List<string>> ();
	}

	class Subscription
	{
		public string service;
		public string characteristic;
		public Action<string, string, byte[]> action;
	}

	class Connection
	{
		public Peripheral peripheral;
		public Action<string> disconnectAction;
		public List<Subscription> subscriptions = new List<Subscription> ();
	}

	static readonly List<Peripheral> peripherals = new List<Peripheral> ();
	static readonly List<Connection> connections = new List<Connection> ();
	static readonly List<Action> pending = new List<Action> ();
	static string[] scanServices;
	static Action<string, string> scanAction;
	static int scanNumber;

	// ---- host side ----

	/// <summary>True between a successful Initialize and DeInitialize.</summary>
	public static bool Initialized { get; private set; }

	/// <summary>True while a scan runs (ScanForPeripheralsWithServices until StopScan).</summary>
	public static bool Scanning { get; private set; }

	/// <summary>The address of the connected peripheral (the first, if several), else null.</summary>
	public static string ConnectedAddress {
		get { return connections.Count > 0 ? connections [0].peripheral.address : null; }
	}

	/// <summary>Whether the game is subscribed to that characteristic of that connected peripheral.</summary>
	public static bool IsSubscribed (string address, string characteristic)
	{
		Connection c = FindConnection (address);
		return c != null && c.subscriptions.Exists (s => SameUUID (s.characteristic, characteristic));
	}

	/// <summary>
	/// Puts a peripheral in range with one service and its characteristics (UUIDs in short "FFF0" or
	/// long form). A running scan hears of it at once.
	/// </summary>
	public static void AddPeripheral (string name, string address, string serviceUUID, params string[] characteristicUUIDs)
	{
		Peripheral p = FindPeripheral (address);
		bool added = p == null;
		if (added) {
			p = new Peripheral { address = address };
			peripherals.Add (p);
		}
		p.name = name;
		AddService (address, serviceUUID, characteristicUUIDs);
		if (added)
			Report (p, scanNumber);
	}

	/// <summary>Gives a peripheral added before one more service with its characteristics.</summary>
	public static void AddService (string address, string serviceUUID, params string[] characteristicUUIDs)
	{
		Peripheral p = FindPeripheral (address);
		if (p == null || serviceUUID == null)
			return;
		if (!p.characteristics.ContainsKey (serviceUUID)) {
			p.services.Add (serviceUUID);
			p.characteristics [serviceUUID] = new List<string> ();
		}
		if (characteristicUUIDs != null)
			p.characteristics [serviceUUID].AddRange (characteristicUUIDs);
	}

	/// <summary>
	/// The peripheral notifies bytes on a characteristic: they go to the game's action if it is
	/// subscribed to that characteristic of that connected peripheral. Returns whether they did.
	/// </summary>
	public static bool Notify (string address, string characteristic, byte[] data)
	{
		Connection c = FindConnection (address);
		if (c == null)
			return false;
		Subscription s = c.subscriptions.Find (x => SameUUID (x.characteristic, characteristic));
		if (s == null)
			return false;
		if (s.action != null)
			s.action (c.peripheral.address, CharacteristicOf (c.peripheral, s.service, s.characteristic), data);
		return true;
	}

	/// <summary>Notifies ASCII text in chunks of at most chunkSize bytes, as the device sends it.</summary>
	public static bool NotifyText (string address, string characteristic, string text, int chunkSize = 20)
	{
		byte[] all = System.Text.Encoding.ASCII.GetBytes (text ?? "");
		bool delivered = false;
		for (int i = 0; i < all.Length; i += chunkSize) {
			byte[] chunk = new byte[Math.Min (chunkSize, all.Length - i)];
			Array.Copy (all, i, chunk, 0, chunk.Length);
			delivered |= Notify (address, characteristic, chunk);
		}
		return delivered;
	}

	/// <summary>No peripherals, no links, radio off, nothing pending.</summary>
	public static void Reset ()
	{
		peripherals.Clear ();
		connections.Clear ();
		pending.Clear ();
		Host.BeforeUpdate -= Deliver;
		StopScan ();
		Initialized = false;
	}

	// ---- what the game calls ----

	public static void Initialize (bool asCentral, bool asPeripheral, Action action, Action<string> errorAction)
	{
		Initialized = true;
		if (action != null)
			action ();
	}

	public static void DeInitialize (Action action)
	{
		StopScan ();
		foreach (Connection c in connections.ToArray ())
			LinkDown (c, null);
		Initialized = false;
		if (action != null)
			action ();
	}

	/// <summary>Reports each peripheral in range (offering one of serviceUUIDs, if given) now, and each one added later while the scan runs.</summary>
	public static void ScanForPeripheralsWithServices (string[] serviceUUIDs, Action<string, string> action, Action<string, string, int, byte[]> actionAdvertisingInfo)
	{
		if (!Initialized)
			return;
		int number = ++scanNumber;
		Scanning = true;
		scanServices = serviceUUIDs;
		scanAction = action;
		foreach (Peripheral p in peripherals.ToArray ()) {
			if (!Report (p, number))
				break;
		}
	}

	public static void StopScan ()
	{
		Scanning = false;
		scanServices = null;
		scanAction = null;
	}

	/// <summary>Connects to the peripheral of that address, then reports each service and each characteristic.</summary>
	public static void ConnectToPeripheral (string address, Action<string> connectAction, Action<string, string> serviceAction, Action<string, string, string> characteristicAction, Action<string> disconnectAction)
	{
		Peripheral p = Initialized ? FindPeripheral (address) : null;
		if (p == null)
			return;
		Connection c = connections.Find (x => x.peripheral == p);
		if (c == null) {
			c = new Connection { peripheral = p };
			connections.Add (c);
		}
		c.disconnectAction = disconnectAction;
		if (connectAction != null)
			connectAction (p.address);
		foreach (string service in p.services.ToArray ()) {
			if (!connections.Contains (c))
				return;
			if (serviceAction != null)
				serviceAction (p.address, service);
			foreach (string characteristic in p.characteristics [service].ToArray ()) {
				if (!connections.Contains (c))
					return;
				if (characteristicAction != null)
					characteristicAction (p.address, service, characteristic);
			}
		}
	}

	/// <summary>Takes the link to the peripheral of that address down.</summary>
	public static void DisconnectPeripheral (string address, Action<string> action)
	{
		Connection c = FindConnection (address);
		if (c != null)
			LinkDown (c, action);
		else if (action != null)
			Later (() => action (address));
	}

	public static void SubscribeCharacteristicWithDeviceAddress (string address, string service, string characteristic, Action<string, string> notificationAction, Action<string, string, byte[]> action)
	{
		Connection c = FindConnection (address);
		if (c == null || CharacteristicOf (c.peripheral, service, characteristic) == null)
			return;
		Subscription s = c.subscriptions.Find (x => SameUUID (x.characteristic, characteristic));
		if (s == null) {
			s = new Subscription ();
			c.subscriptions.Add (s);
		}
		s.service = service;
		s.characteristic = characteristic;
		s.action = action;
		if (notificationAction != null)
			notificationAction (c.peripheral.address, characteristic);
	}

	// ---- inside ----

	// Tells the scan with that number of one peripheral; false once that scan has stopped.
	static bool Report (Peripheral p, int number)
	{
		if (!Scanning || number != scanNumber)
			return false;
		if (scanServices != null && scanServices.Length > 0
			&& !Array.Exists (scanServices, s => p.services.Exists (x => SameUUID (x, s))))
			return true;
		Action<string, string> action = scanAction;
		if (action != null)
			action (p.address, p.name);
		return Scanning && number == scanNumber;
	}

	// The link is gone at once (no more notifications); the actions hear of it on the next frame.
	static void LinkDown (Connection c, Action<string> action)
	{
		connections.Remove (c);
		string address = c.peripheral.address;
		Action<string> disconnectAction = c.disconnectAction;
		Later (() => {
			if (action != null)
				action (address);
			if (disconnectAction != null)
				disconnectAction (address);
		});
	}

	static void Later (Action a)
	{
		pending.Add (a);
		// Subscribed lazily (Host.Reset drops the engine's subscribers); -= first keeps it single.
		Host.BeforeUpdate -= Deliver;
		Host.BeforeUpdate += Deliver;
	}

	static void Deliver ()
	{
		Host.BeforeUpdate -= Deliver;
		Action[] now = pending.ToArray ();
		pending.Clear ();
		foreach (Action a in now)
			a ();
	}

	static Peripheral FindPeripheral (string address)
	{
		return peripherals.Find (p => string.Equals (p.address, address, StringComparison.OrdinalIgnoreCase));
	}

	static Connection FindConnection (string address)
	{
		return connections.Find (c => string.Equals (c.peripheral.address, address, StringComparison.OrdinalIgnoreCase));
	}

	// The peripheral's own form of that characteristic UUID (in that service, if it has it), else null.
	static string CharacteristicOf (Peripheral p, string service, string characteristic)
	{
		foreach (string s in p.services) {
			if (service != null && !SameUUID (s, service))
				continue;
			string found = p.characteristics [s].Find (x => SameUUID (x, characteristic));
			if (found != null)
				return found;
		}
		return null;
	}

	// "FFF4", "fff4" and "0000fff4-0000-1000-8000-00805f9b34fb" are the same UUID.
	static bool SameUUID (string a, string b)
	{
		if (a == null || b == null)
			return false;
		return string.Equals (LongUUID (a), LongUUID (b), StringComparison.OrdinalIgnoreCase);
	}

	static string LongUUID (string uuid)
	{
		uuid = uuid.Trim ();
		if (uuid.Length == 4)
			return "0000" + uuid + "-0000-1000-8000-00805f9b34fb";
		if (uuid.Length == 8)
			return uuid + "-0000-1000-8000-00805f9b34fb";
		return uuid;
	}
}
