/*
 * Keeps one Backend that survives scene loads and posts JSON calls to a server, turning replies
 * into ParseObject graphs. send first flattens ParseObjects with convertFromParseObjects. It then
 * posts to baseUrl/function on a thread-pool thread and decodes the reply with
 * convertToParseObjects, returning default(T) and setting error on failure. The static level
 * helpers queue their callbacks in mainThreadActions. send signals an invalid user through the
 * deleteCurrentUserAndReload flag. Update handles both on the main thread. send reads
 * Instance.baseUrl, so some Backend must have run Awake first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace ParseX {
	public class Backend : MonoBehaviour {
		public static Backend Instance;
		/// <summary>
		/// Every send goes to baseUrl + "/" + function.
		/// </summary>
		public string baseUrl;
		public string gcmSenderId;
		[NonSerialized]
		public bool saveCurrentUser = false;
		[NonSerialized]
		public bool deleteCurrentUserAndReload = false;

		/// <summary>
		/// Holds the message of the last failure in send. It is written from worker threads and
		/// becomes "Returned" once any response arrives.
		/// </summary>
		public string error;

		// Callbacks of the level service, queued by worker threads and run by Update on the main
		// thread.
		private static ConcurrentQueue<Action> mainThreadActions = new ConcurrentQueue<Action>();

		private void Awake() {
			// The first Backend keeps itself in Instance. Any later copy, for example from
			// reloading the scene that holds it, destroys its own GameObject, so RestoreUser runs
			// only in the instance that stays.
			if (Instance) {
				Destroy(gameObject);
				return;
			}
			Instance = this;
			ParseUser.RestoreUser();
			DontDestroyOnLoad(gameObject);
		}

		private void OnEnable() {
		}

		private void OnDisable() {
			// A duplicate destroyed in Awake also gets OnDisable; this check keeps it from
			// clearing the instance that stayed.
			if (Instance == this) {
				Instance = null;
			}
		}

		private void TestUser() {
			ParseUser user = new ParseUser ();
			user.Username = "Tom";
			user.Password = "PW";
			user.Email = "1@2.3";
			Task t = user.SignUpAsync ();
			// createPlayer is called only after sign-up finishes. ContinueWith here yields a task
			// of a task, and Unwrap flattens it so that t2.Result is the cloud function's string.
			t.ContinueWith (t1 => {
				Dictionary<string, object> dict = new Dictionary<string, object>();
				Task<string> register = ParseCloud.CallFunctionAsync<string>("createPlayer", dict);
				return register;
			}).Unwrap().ContinueWith((t2) => {
				print("Register player result: " + t2.Result);
			});
		}


		private void Test() {
			List<ParseObject> l = new List<ParseObject> ();
			l.Add (new ParseObject("Huuh"));

			string s = Prime31.Json.encode (convertFromParseObjects (l));
			print (s);
			ParseQuery<ParseObject> query = new ParseQuery<ParseObject>("Game").WhereEqualTo("serverName", "Spiel 4");
			query.FirstAsync ().ContinueWith ((t) => {
				if (t.IsFaulted || t.IsCanceled) {
					Debug.Log ("BACK! " + t.IsFaulted + " " + t.IsCanceled + "   " + t.Exception.Source + " " + t.Exception.Message + " " + t.Exception.StackTrace);
				}
				var obj = t.Result;
				string id = obj.Get<string>("_id");
				Debug.Log(id);
				obj ["serverName"] = "345";
				obj ["level"] = 567;
				obj.SaveAsync ();
			});
		}

		/// <summary>
		/// Accepts a server certificate only when SslPolicyErrors is None. A name mismatch or a
		/// broken chain makes the request fail with a WebException.
		/// </summary>
		public static bool ValidateRemoteCertificateTrustEverything(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors) {
			return policyErrors == SslPolicyErrors.None;
		}

		/// <summary>
		/// Each attempt blocks this worker on the single-try send. Any default(T) result uses up a
		/// try, whether it comes from a failure or from a reply that is itself null, 0 or false.
		/// With tries 3, at most three requests go out; with 0 or less, default(T) comes back at
		/// once.
		/// </summary>
		public Task<T> send<T> (string function, object contents, int tries) {
			return Task.Run (() => {
				while (tries > 0) {
					tries--;
					T res = send<T>(function, contents).Result;
					if (!Equals(res, default(T))) {
						return res;
					}
				}
				return default(T);
			});
		}

		public Task<T> send<T> (string function, object contents) {
			return Task.Run (() => {
				try {
					string json = Prime31.Json.encode (convertFromParseObjects (contents));
					Debug.Log("Sending to Backend: " + function + " " + json);
					// The validation callback belongs to the whole process, so it is added per
					// request. The lines below remove it after a response or a WebException.
					ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificateTrustEverything;
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Instance.baseUrl + "/" + function);
					request.Method = "POST";
					request.MediaType = "HTTP/1.1";
					request.ContentType = "application/json";
					request.UserAgent = "Utopolis Client";
					// The header is sent only when a user is logged in, and carries that user's
					// _id.
					if (ParseUser.CurrentUser != null) {
						request.Headers.Add("userid", ParseUser.CurrentUser.Get<string>("_id"));
					}
					// Both limits are 5000 ms: one for getting the response, one for each stream
					// read or write.
					request.Timeout = 5000;
					request.ReadWriteTimeout = 5000;

					// ContentLength must be the UTF-8 byte count, not the string length: "ä" is
					// one char but two bytes.
					byte[] byteArray = Encoding.UTF8.GetBytes(json);
					request.ContentLength = byteArray.Length;
					Stream dataStream = request.GetRequestStream();
					dataStream.Write(byteArray, 0, byteArray.Length);
					dataStream.Close();
					HttpWebResponse response = null;
					try { 
						response = (HttpWebResponse) request.GetResponse ();
					} catch (WebException e) {
						string s = "";
						try {
							// Reads an error reply's body for the log. On timeouts or connect
							// failures e.Response is null, so the inner catch swallows the
							// exception and s stays empty.
							dataStream = e.Response.GetResponseStream();
							StreamReader sr = new StreamReader(dataStream, UTF8Encoding.UTF8);
							s = sr.ReadToEnd();
							sr.Close();
						} catch (Exception) {
						}
						error = "Error sending " + function + ": " + e.Status + " " + e.Message + "    " + s;
						Debug.LogError ("Error sending " + function + ": " + e.Status + " " + e.Message + "    " + s);
						ServicePointManager.ServerCertificateValidationCallback -= ValidateRemoteCertificateTrustEverything;
						return default(T);
					} catch (Exception e) {
						error = "Error sending " + function + ": " + e.Message;
						Debug.LogError ("Error sending " + function + ": " + e.Message);
						ServicePointManager.ServerCertificateValidationCallback -= ValidateRemoteCertificateTrustEverything;
						return default(T);
					}
					Debug.Log("Backend answer");
					error = "Returned";
					string res;
					try {
						dataStream = response.GetResponseStream();
						StreamReader sr = new StreamReader(dataStream, UTF8Encoding.UTF8);
						res = sr.ReadToEnd();
						sr.Close();
					} catch (WebException e) {
						error = "Error reading answer " + function + ": " + e.Status + " " + e.Message;
						Debug.LogError ("Error reading answer " + function + ": " + e.Status + " " + e.Message);
						ServicePointManager.ServerCertificateValidationCallback -= ValidateRemoteCertificateTrustEverything;
						return default(T);
					} catch (Exception e) {
						error = "Error reading answer " + function + ": " + e.Message;
						Debug.LogError ("Error reading answer " + function + ": " + e.Message);
						ServicePointManager.ServerCertificateValidationCallback -= ValidateRemoteCertificateTrustEverything;
						return default(T);
					}
					ServicePointManager.ServerCertificateValidationCallback -= ValidateRemoteCertificateTrustEverything;
					Debug.Log("Backend answer for " + function + ": " + res);
					object o = convertToParseObjects (Prime31.Json.decode(res));
					// A reply map with an invalidUser key ends the call. The flag makes the main
					// thread's Update drop the stored user and reload scene 0, since PlayerPrefs
					// and scene loading must run on the main thread.
					if (o is IDictionary<string, object> && ((IDictionary<string, object>) o).ContainsKey("invalidUser")) {
						Debug.LogWarning("Backend states that Current User is Invalid! Restarting Client.");
						deleteCurrentUserAndReload = true;
						return default(T);
					}
					// JSON objects decode to Dictionary<string, object> or ParseObject, and arrays
					// to List<object>. T must match that shape: asking for string when the server
					// sends an object yields default(T).
					if (!(o is T)) {
						Debug.Log ("Result is not " + typeof(T).FullName + " but " +  o.GetType().FullName);
						return default(T);
					}
					return (T) o;
				} catch (Exception e) {
					error = "Error in Backend: " + function + ": " + e.Message;
					Debug.LogError ("Error in Backend: " + function + ": " + e.Message);
					return default(T);
				}
			});
		}

		/// <summary>
		/// A map with an "_id" key becomes a ParseObject built from that map as it is, with nothing
		/// inside it converted. Other maps and lists are copied with converted values, so
		/// {"a":[{"_id":"x"}]} becomes a dictionary whose "a" is a list of one ParseObject. Map
		/// keys must be strings, or the foreach cast throws.
		/// </summary>
		public object convertToParseObjects(object obj) {
			if (obj is IDictionary) {
				IDictionary d = (IDictionary) obj;
				if (d.Contains("_id")) {
					return new ParseObject (d);
				} else {
					IDictionary d2 = new Dictionary<string, object>();
					foreach (string k in d.Keys) {
						d2[k] = convertToParseObjects (d[k]);
					}
					return d2;
				}
			} else if (obj is IList) {
				IList l = (IList) obj;
				List<object> l2 = new List<object>();
				foreach (var e in l) {
					l2.Add (convertToParseObjects(e));
				}
				return l2;
			}
			return obj;
		}

		/// <summary>
		/// Each ParseObject, nested ones included, becomes a plain dictionary of its props, so the
		/// encoder sees dictionaries and lists where ParseObjects were.
		/// </summary>
		public object convertFromParseObjects(object obj) {
			if (obj is ParseObject) {
				IDictionary d = new Dictionary<string, object> ();
				foreach (string k in ((ParseObject) obj).props.Keys) {
					d [k] = convertFromParseObjects (((ParseObject) obj).props [k]);
				}
				return d;
			} else if (obj is IDictionary) {
				IDictionary d = (IDictionary) obj;
				IDictionary d2 = new Dictionary<string, object>();
				foreach (string k in d.Keys) {
					d2[k] = convertFromParseObjects (d[k]);
				}
				return d2;
			} else if (obj is IList) {
				IList l = (IList) obj;
				List<object> l2 = new List<object>();
				foreach (var e in l) {
					l2.Add (convertFromParseObjects(e));
				}
				return l2;
			}
			return obj;
		}

		/// <summary>
		/// Queued callbacks run first, then the two flags in order. A save with no CurrentUser
		/// returns early, which leaves a pending reload for the next frame.
		/// </summary>
		void Update() {
			// Only this thread dequeues, so Count can't go stale before Dequeue.
			while (mainThreadActions.Count > 0) {
				mainThreadActions.Dequeue()();
			}

			if (saveCurrentUser) {
				saveCurrentUser = false;
				if (ParseUser.current == null) {
					Debug.LogWarning("Current == Null");
				}
				if (ParseUser.CurrentUser == null) {
					Debug.LogWarning("CurrentUser == Null");
					return;
				}
				// These checks only log.
				if (!ParseUser.current.ContainsKey("_id")) {
					Debug.LogWarning("_id ist not contained in current");
				}
				if (!ParseUser.CurrentUser.ContainsKey("_id")) {
					Debug.LogWarning("_id ist not contained in CurrentUser");
				}
				// Stored under UserObjectId, the key that the reload branch below deletes.
				PlayerPrefs.SetString("UserObjectId", ParseUser.CurrentUser ["_id"] as string);
				PlayerPrefs.Save ();
			}

			if (deleteCurrentUserAndReload) {
				deleteCurrentUserAndReload = false;
				ParseUser.current = null;
				PlayerPrefs.DeleteKey("UserObjectId");
				// Scene 0 loads only after the user and its stored id are gone, so the scene
				// begins with no user.
				Application.LoadLevel(0);
				return;
			}
		}

		/// <summary>
		/// Saves a new level with rating 0, plus the fields in meta (creator, device). done gets the
		/// level's _id, or "" when the save failed.
		/// </summary>
		public static void SaveLevel(string name, string act, string size, string levelJson, Action<string> done, Dictionary<string, string> meta) {
			ParseObject level = new ParseObject("Level");
			// meta is copied first, so the fixed fields overwrite any meta key of the same name:
			// meta {"name":"a"} with name "b" saves "b".
			foreach (string k in meta.Keys) {
				level[k] = meta[k];
			}
			level["name"] = name;
			level["type"] = act;
			level["size"] = size;
			level["data"] = levelJson;
			level["rating"] = 0;
			saveLevel(level, done);
		}

		/// <summary>
		/// Stores stars as the rating of the level id. done gets the level's _id, or "" when that
		/// failed (the server answers an error for an unknown id).
		/// </summary>
		public static void RateLevel(string id, int stars, Action<string> done) {
			ParseObject level = new ParseObject("Level");
			level["_id"] = id;
			level["rating"] = stars;
			// The object carries only _id and rating, no other level field.
			saveLevel(level, done);
		}

		private static void saveLevel(ParseObject level, Action<string> done) {
			level.SaveAsync().ContinueWith(t => {
				// SaveAsync's task carries the reply: the list of saved objects, each with its _id.
				Task<object> reply = t as Task<object>;
				IList saved = (reply != null && reply.Status == TaskStatus.RanToCompletion) ? reply.Result as IList : null;
				ParseObject o = (saved != null && saved.Count > 0) ? saved[0] as ParseObject : null;
				string id = (o != null) ? o.props["_id"] as string : null;
				// done never runs on this worker thread. It runs in a later Update after the save
				// ends, and only while an active Backend exists.
				mainThreadActions.Enqueue(() => done(id ?? ""));
			});
		}

		/// <summary>
		/// done gets _id -> the fields of every level whose fields equal all filter entries; it is
		/// empty when none matches or the query failed.
		/// </summary>
		public static void GetLevels(Dictionary<string, string> filter, Action<Dictionary<string, Dictionary<string, string>>> done) {
			ParseQuery<ParseObject> query = ParseObject.GetQuery("Level");
			foreach (string k in filter.Keys) {
				query.WhereEqualTo(k, filter[k]);
			}
			query.FindAsync().ContinueWith(t => {
				Dictionary<string, Dictionary<string, string>> levels = new Dictionary<string, Dictionary<string, string>>();
				if (t.Status == TaskStatus.RanToCompletion) {
					foreach (ParseObject o in t.Result) {
						Dictionary<string, string> fields = levelFields(o);
						// Levels are keyed by their _id, so each result needs an _id field. If two
						// results share an _id, the last one is kept.
						levels[fields["_id"]] = fields;
					}
				}
				mainThreadActions.Enqueue(() => done(levels));
			});
		}

		/// <summary>
		/// done gets the level's data and all its fields, _id among them; "" and an empty dictionary
		/// when there is no such level or the query failed.
		/// </summary>
		public static void LoadLevel(string id, Action<string, Dictionary<string, string>> done) {
			ParseObject.GetQuery("Level").WhereEqualTo("_id", id).FirstAsync().ContinueWith(t => {
				ParseObject o = (t.Status == TaskStatus.RanToCompletion) ? t.Result : null;
				Dictionary<string, string> fields = (o != null) ? levelFields(o) : new Dictionary<string, string>();
				// A found level with no data field still gives "" here, along with its other
				// fields.
				string data = fields.ContainsKey("data") ? fields["data"] : "";
				mainThreadActions.Enqueue(() => done(data, fields));
			});
		}

		/// <summary>
		/// The level's fields as strings, read from props so createdAt stays the server's ISO-8601
		/// text and rating a whole number.
		/// </summary>
		private static Dictionary<string, string> levelFields(ParseObject level) {
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string k in level.props.Keys) {
				// InvariantCulture keeps one number format on every device, so 4.5 stays "4.5" and
				// never "4,5". A null value becomes "".
				fields[k] = Convert.ToString(level.props[k], System.Globalization.CultureInfo.InvariantCulture);
			}
			return fields;
		}
	}
}
