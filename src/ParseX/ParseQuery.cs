/*
 * Collects equality conditions for one class and sends them with the class name as a "query"
 * request to Backend. The reply is filtered to items of type T. Each condition is a string map
 * with "field", "op" and "value". WhereEqualTo returns the same query, so calls can be chained.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParseX {
	public class ParseQuery<T> where T : ParseObject {
		private string clazz;
		private List<Dictionary<string, string>> conditions = new List<Dictionary<string, string>>();

		public ParseQuery(string className) {
			clazz = className;
		}

		public Task<IEnumerable<T>> FindAsync() {
			Dictionary<string, object> restContents = new Dictionary<string, object>();
			restContents["class"] = clazz;
			restContents["conditions"] = conditions;
			return Task.Run(() => {
				IEnumerable ret = Backend.Instance.send<IEnumerable>("query", restContents, 6).Result;
				List<T> newRet = new List<T>();
				// A null reply is logged and becomes an empty list rather than an exception.
				if(ret == null) {
					UnityEngine.Debug.LogError("FindAsync couldn't get values for 6 tries. Returning empty list.");
				} else {
					foreach(object o in ret) {
						// Items that are not of type T are dropped without notice.
						if(o is T) {
							newRet.Add((T)o);
						}
					}
				}
				return (IEnumerable<T>)newRet;
			});
		}

		public Task<T> FirstAsync() {
			return Task.Run(() => {
				IEnumerable<T> ret = FindAsync().Result;
				// Runs the full query and keeps the first match, or null when nothing matches.
				return ret.FirstOrDefault();
			});
		}

		public ParseQuery<T> WhereEqualTo(string key, object value) {
			Dictionary<string, string> item = new Dictionary<string, string>();
			item["field"] = key;
			item["op"] = "=";
			// A ParseObject value is matched by its "_id" string; any other value by ToString(). A
			// null value throws NullReferenceException here.
			item["value"] = (value is ParseObject) ? (value as ParseObject).Get<string>("_id") : value.ToString();
			conditions.Add(item);
			return this;
		}
	}
}
