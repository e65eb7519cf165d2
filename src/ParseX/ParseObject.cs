/*
 * Wraps a string-keyed map, props, as a backend record that can be read with type conversion and
 * saved through Backend.Instance. Reads through the indexer turn long values into int and
 * date-like strings into UTC DateTime. Get<T> builds on that: it adds empty-dictionary defaults
 * for missing keys and converts nested maps into int maps. The save helpers put the objects in a
 * list, send it as a "save" request on a thread-pool task, and block there on the reply.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Threading.Tasks;
using JsonFx.Json;

namespace ParseX {
	public class ParseObject : IDictionary<string, object> {
		public Dictionary<string, object> props = new Dictionary<string, object>();

		public ParseObject() {}

		public ParseObject(string className) {
			// The class name is an ordinary field under "class", and Get's type-error message
			// reads it from there.
			props["class"] = className;
		}

		/// <summary>
		/// Each value passes through Backend.Instance.convertToParseObjects. Every key must be a
		/// string, or the foreach cast throws InvalidCastException.
		/// </summary>
		public ParseObject(IDictionary dict) {
			foreach(string key in dict.Keys) {
				props[key] = Backend.Instance.convertToParseObjects(dict[key]);
			}
		}

		IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator() {
			return props.GetEnumerator();
		}
		
		IEnumerator IEnumerable.GetEnumerator() {
			return props.GetEnumerator();
		}

		/// <summary>
		/// Applied on every read but never on write, so props keeps the raw values. For example, 5L
		/// comes back as 5. Any string that DateTime.TryParse accepts comes back as a UTC DateTime,
		/// even if it was stored as plain text.
		/// </summary>
		private object remapType(object value) {
			if(value is long) {
				return (int)(long)value;
			}
			DateTime dt;
			if(value is string && DateTime.TryParse(value as string, out dt)) {
				return dt.ToUniversalTime();
			}
			return value;
		}

		public object this[string key] {
		    get { 
		    	// A missing key throws KeyNotFoundException; Get checks ContainsKey before
		    	// reaching here.
		    	return remapType(props[key]);
		    }

		    set { props[key] = value; }
		}

		public T Get<T>(string key) {
			if(!ContainsKey(key)) {
				// For a missing key, the three dictionary interfaces get a fresh empty dictionary,
				// so callers can iterate without a null check. Any other T gets default(T), such
				// as null for string or 0 for int.
				if(typeof(T) == typeof(IDictionary<string, int>)) {
					return (T)(object)new Dictionary<string, int>();
				}
				if(typeof(T) == typeof(IDictionary<string, object>)) {
					return (T)(object)new Dictionary<string, object>();
				}
				if(typeof(T) == typeof(IDictionary<string, ParseObject>)) {
					return (T)(object)new Dictionary<string, ParseObject>();
				}
				return default(T);
			}
			object ret = this[key];
			if(!(ret is T)) {
				// Nested maps arrive as Dictionary<string, object>, usually holding longs. Each
				// value is remapped, so {"a": 3L} becomes {"a": 3}. A single non-int entry logs an
				// error and returns default (null) for the whole map.
				if(typeof(T) == typeof(IDictionary<string, int>) && ret is Dictionary<string, object>) {
					Dictionary<string, int> fix = new Dictionary<string, int>();
					foreach(var k in (ret as Dictionary<string, object>).Keys) {
						object val = remapType((ret as Dictionary<string, object>)[k]);
						if(!(val is int)) {
							Debug.LogError("Wrong Type for " + k + ". Should be int but is " + val.GetType().FullName);
							return default(T);
						}
						fix[k] = (int)val;
					}
					return (T)(object)fix;
				}
				Debug.LogError("Wrong Type for " + key + " of " + props["class"] + ". Should be " + typeof(T).FullName + " but is " + ret.GetType().FullName);
				return default(T);
			}
			return (T)ret;
		}

		/// <summary>
		/// The indexer has already turned a stored date string into a DateTime, and a boxed
		/// DateTime passes the DateTime? check. A missing key gives null.
		/// </summary>
		public DateTime? CreatedAt {
		    get {
		    	return Get<DateTime?>("createdAt");
		    }
		}

		public string ObjectId {
		    get {
		    	return Get<string>("_id");
		    }
		}

		/// <summary>
		/// The task finishes when send's result arrives. The reply value is discarded.
		/// </summary>
		public Task SaveAsync() {
			List<ParseObject> restContents = new List<ParseObject>();
			restContents.Add(this);
			return Task.Run(() => Backend.Instance.send<object>("save", restContents).Result);
		}

		public static ParseQuery<ParseObject> GetQuery(string className) {
			return new ParseQuery<ParseObject>(className);
		}

		/// <summary>
		/// The is-check also drops null items, because null is never a ParseObject.
		/// </summary>
		public static Task SaveAllAsync<T>(IEnumerable<T> objects) where T : ParseObject {
			List<ParseObject> restContents = new List<ParseObject>();
			foreach(T o in objects) {
				if(o is ParseObject) {
					restContents.Add(o);
				}
			}
			return Task.Run(() => Backend.Instance.send<object>("save", restContents).Result);
		}

		#region IDictionary

		public ICollection<string> Keys { get { return props.Keys; } }
		public ICollection<object> Values { get { return props.Values; } }

		public void Add(string key, object value) { props.Add(key, value); }
		public bool ContainsKey(string key) { return props.ContainsKey(key); }
		public bool Remove(string key) { return props.Remove(key); }
		public bool TryGetValue(string key, out object value) { return props.TryGetValue(key, out value); }
		public int Count { get { return props.Count; } }
		public bool IsReadOnly { get { return false; } }

		public void Add(KeyValuePair<string, object> item) {}
		public void Clear() {}
		public bool Contains(KeyValuePair<string, object> item) { return false; }
		public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) {}
		public bool Remove(KeyValuePair<string, object> item) { return true; }

		#endregion
	}
}
