/*
 * Keeps the signed-in user in the static field current. LogInAsync, SignUpAsync and RestoreUser
 * set it, and LogOut clears it. Log-in is a User query matching the username and password fields;
 * sign-up sends this object as a "signup" request. Both then set Backend.Instance.saveCurrentUser.
 * RestoreUser rebuilds the user from the "UserObjectId" PlayerPrefs key, which LogOut deletes.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JsonFx.Json;

namespace ParseX {
	public class ParseUser : ParseObject {
		public static ParseUser current;

		public ParseUser() {
			this["class"] = "User";
		}

		/// <summary>
		/// Copies the fields of a ParseObject. Any other input leaves an empty user with no "class"
		/// field.
		/// </summary>
		public ParseUser(object o) {
			ParseObject user = o as ParseObject;
			if(user != null) {
				foreach(string key in user.props.Keys) {
					props[key] = Backend.Instance.convertToParseObjects(user.props[key]);
				}
			}
		}

		public static ParseUser CurrentUser { get { return current; } }

		public string Username {
			get { return Get<string>("username"); }
			set { this["username"] = value; }
		}

		public string Password {
			set { this["password"] = value; }
		}

		public string Email {
			get { return string.Empty; }
			set { }
		}

		public static Task<ParseUser> LogInAsync(string username, string password) {
			ParseQuery<ParseObject> q = ParseObject.GetQuery("User");
			q.WhereEqualTo("username", username);
			q.WhereEqualTo("password", password);
			// If the query failed, reading t.Result rethrows as AggregateException. The no-match
			// exception below faults the returned task in the same way.
			return q.FirstAsync().ContinueWith(t => {
				if(t.Result == null) {
					throw new System.Exception("Wrong username or password");
				}
				current = new ParseUser(t.Result);
				Backend.Instance.saveCurrentUser = true;
				return current;
			});
		}

		public Task SignUpAsync() {
			return Task.Run(() => {
				IDictionary<string, object> result = Backend.Instance.send<IDictionary<string, object>>("signup", this).Result;
				// The reply must hold "success", "message" and "user"; a missing key throws
				// KeyNotFoundException, which faults the task.
				if(!(bool)result["success"]) {
					throw new System.Exception((string)result["message"]);
				}
				current = new ParseUser(result["user"]);
				Backend.Instance.saveCurrentUser = true;
				return current;
			});
		}

		public static void LogOut() {
			current = null;
			PlayerPrefs.DeleteKey("UserObjectId");
		}

		public static void RestoreUser() {
			// Does nothing if a user is already set, so it is safe to call repeatedly.
			if(current != null) {
				return;
			}
			string restoredObjectId = PlayerPrefs.GetString("UserObjectId", null);
			if(string.IsNullOrEmpty(restoredObjectId)) {
				current = null;
				return;
			}
			// Build out a temporary user with the objectId that was stored in PlayerPrefs
			// Check to verify user info exists and is valid on the server!
			current = new ParseUser();
			// The placeholder holds only "class" and "_id", so CurrentUser is non-null while the
			// server check runs in the background.
			current["_id"] = restoredObjectId;
			ParseQuery<ParseObject> q = ParseObject.GetQuery("User");
			q.WhereEqualTo("_id", restoredObjectId);
			q.FirstAsync().ContinueWith(t => {
				ParseObject newUser = t.Result;
				// When no match is found, the placeholder stays in current and Backend is flagged
				// to delete it and reload.
				if(newUser == null) {
					Debug.LogWarning("Backend states that Current User is Invalid! Restarting Client.");
					Backend.Instance.deleteCurrentUserAndReload = true;
				} else {
					current = new ParseUser(newUser);
				}
			});
		}
	}
}
