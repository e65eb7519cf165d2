// A plain stand-in for the game's server. It answers the JSON POSTs that src/ParseX sends to
// baseUrl + "/" + function (save, query, signup) and keeps every record in memory only, so
// everything is gone when it stops.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace BackendServer {
	/// <summary>
	/// HTTP server on 127.0.0.1. Start(port) listens (port 0 picks a free one, see Port), Stop()
	/// ends it. Records live in collections named by their "class"; each has a string "_id" and an
	/// ISO-8601 UTC "createdAt" given by the server.
	/// </summary>
	public class Server : IDisposable {
		public const string UserClass = "User";
		public const string UserIdHeader = "userid";

		const string IdChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		const int IdLength = 10;

		static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions {
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		};

		/// <summary>The records of one class, in the order they were inserted.</summary>
		class Collection {
			public readonly List<JsonObject> Records = new List<JsonObject>();
			public readonly Dictionary<string, JsonObject> ById = new Dictionary<string, JsonObject>();
		}

		/// <summary>A reply: HTTP status and JSON body.</summary>
		class Reply {
			public int Status;
			public JsonNode Body;

			public Reply(int status, JsonNode body) {
				Status = status;
				Body = body;
			}
		}

		// Guards the records and the listener fields; every request runs under it.
		readonly object sync = new object();
		readonly Dictionary<string, Collection> classes = new Dictionary<string, Collection>();
		HttpListener listener;
		Thread acceptThread;

		/// <summary>The port listened on, once started.</summary>
		public int Port { get; private set; }

		/// <summary>What the client's baseUrl should be, e.g. http://127.0.0.1:8080</summary>
		public string BaseUrl {
			get { return "http://127.0.0.1:" + Port.ToString(CultureInfo.InvariantCulture); }
		}

		/// <summary>When set, one line per request is written here.</summary>
		public TextWriter Log { get; set; }

		public Server() {
		}

		/// <summary>Creates the server and starts it at once on the given port.</summary>
		public Server(int port) {
			Start(port);
		}

		/// <summary>
		/// Listens on 127.0.0.1:port; port 0 takes a free port, read it from Port afterwards.
		/// Throws if already started or if the port can't be listened on.
		/// </summary>
		public void Start(int port) {
			if (port < 0 || port > 65535) {
				throw new ArgumentOutOfRangeException("port", port, "port must be 0 to 65535");
			}
			lock (sync) {
				if (listener != null) {
					throw new InvalidOperationException("the server is already started");
				}
				HttpListener l = null;
				// A free port found this way could be taken by someone else before the listener
				// gets it, so a few are tried.
				for (int attempt = 0; l == null; attempt++) {
					int p = port != 0 ? port : FreePort();
					try {
						l = Listen(p);
						Port = p;
					} catch (HttpListenerException) {
						if (port != 0 || attempt >= 9) {
							throw;
						}
					}
				}
				listener = l;
				acceptThread = new Thread(() => AcceptLoop(l));
				acceptThread.IsBackground = true;
				acceptThread.Name = "BackendServer " + Port;
				acceptThread.Start();
			}
		}

		/// <summary>Stops listening; the records are kept until the object is dropped.</summary>
		public void Stop() {
			HttpListener l;
			Thread t;
			lock (sync) {
				l = listener;
				t = acceptThread;
				listener = null;
				acceptThread = null;
			}
			if (l == null) {
				return;
			}
			l.Close();
			t.Join();
		}

		public void Dispose() {
			Stop();
		}

		static HttpListener Listen(int port) {
			HttpListener l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture) + "/");
			l.Start();
			return l;
		}

		static int FreePort() {
			TcpListener t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int port = ((IPEndPoint) t.LocalEndpoint).Port;
			t.Stop();
			return port;
		}

		void AcceptLoop(HttpListener l) {
			while (true) {
				HttpListenerContext context;
				try {
					context = l.GetContext();
				} catch (Exception) {
					// Close() in Stop ends the wait with an exception.
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		void Handle(HttpListenerContext context) {
			HttpListenerRequest request = context.Request;
			string function = request.Url.AbsolutePath.Trim('/');
			Reply reply;
			try {
				reply = Answer(request, function);
			} catch (Exception e) {
				reply = Error(500, "server error: " + e.Message);
			}
			try {
				byte[] bytes = Encoding.UTF8.GetBytes(reply.Body.ToJsonString(WriteOptions));
				HttpListenerResponse response = context.Response;
				response.StatusCode = reply.Status;
				response.ContentType = "application/json; charset=utf-8";
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
				response.Close();
			} catch (Exception) {
				// The client went away; nothing to tell it.
			}
			TextWriter log = Log;
			if (log != null) {
				log.WriteLine(request.HttpMethod + " /" + function + " -> " + reply.Status);
			}
		}

		Reply Answer(HttpListenerRequest request, string function) {
			if (function != "save" && function != "query" && function != "signup") {
				return Error(404, "unknown function: " + function);
			}
			if (request.HttpMethod != "POST") {
				return Error(405, "only POST is answered");
			}
			string text;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
				text = reader.ReadToEnd();
			}
			lock (sync) {
				// The client sends its current user's _id in this header; when that names no
				// user the client drops its stored user. A request without the header proceeds.
				string userId = request.Headers[UserIdHeader];
				if (userId != null && Find(UserClass, userId) == null) {
					JsonObject invalid = new JsonObject();
					invalid["invalidUser"] = true;
					return new Reply(200, invalid);
				}
				JsonNode body;
				try {
					body = JsonNode.Parse(text);
				} catch (JsonException e) {
					return Error(400, "the request is not JSON: " + e.Message);
				}
				switch (function) {
				case "save":
					return Save(body);
				case "query":
					return Query(body);
				default:
					return Signup(body);
				}
			}
		}

		/// <summary>
		/// [obj, ...] -> [stored obj, ...] in the same order. An object without _id is inserted, one
		/// with _id is updated by merging its fields. Nothing is stored when any object is wrong.
		/// </summary>
		Reply Save(JsonNode body) {
			JsonArray items = body as JsonArray;
			if (items == null) {
				return Error(400, "save expects an array of objects");
			}
			foreach (JsonNode item in items) {
				JsonObject o = item as JsonObject;
				if (o == null) {
					return Error(400, "save expects an array of objects");
				}
				string className = GetString(o, "class");
				if (string.IsNullOrEmpty(className)) {
					return Error(400, "each saved object needs a \"class\"");
				}
				if (o.ContainsKey("_id")) {
					string id = GetString(o, "_id");
					if (id == null) {
						return Error(400, "_id must be a string");
					}
					if (Find(className, id) == null) {
						return Error(404, "no " + className + " has the _id " + id);
					}
				}
			}
			JsonArray saved = new JsonArray();
			foreach (JsonNode item in items) {
				JsonObject o = (JsonObject) item;
				string className = GetString(o, "class");
				JsonObject record;
				if (o.ContainsKey("_id")) {
					record = Find(className, GetString(o, "_id"));
					CopyFields(o, record);
				} else {
					record = Insert(className, o);
				}
				saved.Add(ForReply(record));
			}
			return new Reply(200, saved);
		}

		/// <summary>
		/// {class, conditions: [{field, op "=", value}]} -> [obj, ...]: the records of that class,
		/// in insertion order, whose fields equal every condition's value.
		/// </summary>
		Reply Query(JsonNode body) {
			JsonObject q = body as JsonObject;
			if (q == null) {
				return Error(400, "query expects an object");
			}
			string className = GetString(q, "class");
			if (string.IsNullOrEmpty(className)) {
				return Error(400, "a query needs a \"class\"");
			}
			List<KeyValuePair<string, string>> wanted = new List<KeyValuePair<string, string>>();
			JsonNode conditions = q["conditions"];
			if (conditions != null) {
				JsonArray list = conditions as JsonArray;
				if (list == null) {
					return Error(400, "\"conditions\" must be an array");
				}
				foreach (JsonNode c in list) {
					JsonObject condition = c as JsonObject;
					string field = condition == null ? null : GetString(condition, "field");
					string value = condition == null ? null : Text(condition["value"]);
					if (field == null || value == null) {
						return Error(400, "each condition needs a \"field\" and a plain \"value\"");
					}
					string op = GetString(condition, "op");
					if (op != "=") {
						return Error(400, "the only condition op is \"=\"");
					}
					wanted.Add(new KeyValuePair<string, string>(field, value));
				}
			}
			JsonArray found = new JsonArray();
			Collection collection;
			if (classes.TryGetValue(className, out collection)) {
				foreach (JsonObject record in collection.Records) {
					bool all = true;
					foreach (KeyValuePair<string, string> w in wanted) {
						JsonNode node;
						if (!record.TryGetPropertyValue(w.Key, out node) || !Matches(node, w.Value)) {
							all = false;
							break;
						}
					}
					if (all) {
						found.Add(ForReply(record));
					}
				}
			}
			return new Reply(200, found);
		}

		/// <summary>
		/// {class "User", username, password, ...} -> {success true, user} with the new user, or
		/// {success false, message} when a name or password is missing or the name is taken.
		/// </summary>
		Reply Signup(JsonNode body) {
			JsonObject u = body as JsonObject;
			if (u == null) {
				return Error(400, "signup expects an object");
			}
			string className = GetString(u, "class");
			if (className != null && className != UserClass) {
				return Error(400, "signup is for the class " + UserClass);
			}
			string username = GetString(u, "username");
			if (string.IsNullOrEmpty(username)) {
				return Failed("a username is needed");
			}
			if (string.IsNullOrEmpty(GetString(u, "password"))) {
				return Failed("a password is needed");
			}
			Collection users;
			if (classes.TryGetValue(UserClass, out users)) {
				foreach (JsonObject user in users.Records) {
					if (GetString(user, "username") == username) {
						return Failed("the username " + username + " is already taken");
					}
				}
			}
			JsonObject reply = new JsonObject();
			reply["success"] = true;
			reply["user"] = ForReply(Insert(UserClass, u));
			return new Reply(200, reply);
		}

		static Reply Failed(string message) {
			JsonObject reply = new JsonObject();
			reply["success"] = false;
			reply["message"] = message;
			return new Reply(200, reply);
		}

		static Reply Error(int status, string message) {
			JsonObject body = new JsonObject();
			body["error"] = message;
			return new Reply(status, body);
		}

		JsonObject Find(string className, string id) {
			Collection collection;
			JsonObject record;
			if (classes.TryGetValue(className, out collection) && collection.ById.TryGetValue(id, out record)) {
				return record;
			}
			return null;
		}

		JsonObject Insert(string className, JsonObject fields) {
			JsonObject record = new JsonObject();
			record["class"] = className;
			record["_id"] = NewId();
			record["createdAt"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
			CopyFields(fields, record);
			Collection collection;
			if (!classes.TryGetValue(className, out collection)) {
				collection = new Collection();
				classes[className] = collection;
			}
			collection.Records.Add(record);
			collection.ById[GetString(record, "_id")] = record;
			return record;
		}

		/// <summary>Copies every field but class, _id and createdAt, which the server keeps.</summary>
		static void CopyFields(JsonObject from, JsonObject to) {
			foreach (KeyValuePair<string, JsonNode> field in from) {
				if (field.Key == "class" || field.Key == "_id" || field.Key == "createdAt") {
					continue;
				}
				to[field.Key] = field.Value == null ? null : field.Value.DeepClone();
			}
		}

		/// <summary>A copy to send back; a user's password is never sent.</summary>
		static JsonObject ForReply(JsonObject record) {
			JsonObject copy = (JsonObject) record.DeepClone();
			if (GetString(copy, "class") == UserClass) {
				copy.Remove("password");
			}
			return copy;
		}

		string NewId() {
			while (true) {
				string id = RandomNumberGenerator.GetString(IdChars, IdLength);
				bool used = false;
				foreach (Collection collection in classes.Values) {
					used |= collection.ById.ContainsKey(id);
				}
				if (!used) {
					return id;
				}
			}
		}

		static string GetString(JsonObject o, string key) {
			JsonValue value = o[key] as JsonValue;
			if (value != null && value.GetValueKind() == JsonValueKind.String) {
				return value.GetValue<string>();
			}
			return null;
		}

		/// <summary>
		/// A field as the client writes a condition value: strings as they are, numbers and true/false
		/// as in JSON, an object by its _id (the client compares an object by its _id); else null.
		/// </summary>
		static string Text(JsonNode node) {
			JsonObject o = node as JsonObject;
			if (o != null) {
				return GetString(o, "_id");
			}
			JsonValue value = node as JsonValue;
			if (value == null) {
				return null;
			}
			switch (value.GetValueKind()) {
			case JsonValueKind.String:
				return value.GetValue<string>();
			case JsonValueKind.Number:
				return value.ToJsonString();
			case JsonValueKind.True:
				return "true";
			case JsonValueKind.False:
				return "false";
			default:
				return null;
			}
		}

		/// <summary>
		/// The client sends every condition value as a string (value.ToString()), so numbers are
		/// compared by value and true/false ignoring case ("True" from C#).
		/// </summary>
		static bool Matches(JsonNode field, string wanted) {
			string text = Text(field);
			if (text == null) {
				return false;
			}
			if (text == wanted) {
				return true;
			}
			JsonValueKind kind = field is JsonValue ? field.GetValueKind() : JsonValueKind.Object;
			if (kind == JsonValueKind.True || kind == JsonValueKind.False) {
				return string.Equals(text, wanted, StringComparison.OrdinalIgnoreCase);
			}
			double a, b;
			return kind == JsonValueKind.Number
				&& double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out a)
				&& double.TryParse(wanted, NumberStyles.Float, CultureInfo.InvariantCulture, out b)
				&& a == b;
		}
	}
}
