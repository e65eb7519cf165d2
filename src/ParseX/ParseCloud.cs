using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParseX
{
	/// <summary>
	/// Provides functionality for interacting with the Parse Cloud and running Cloud Code functions.
	/// </summary>
	public static class ParseCloud
	{
		public static Task<T> CallFunctionAsync<T> (string name, IDictionary<string, object> parameters)
		{
			// Blocks a worker thread until send finishes. Failures come back as default(T) and
			// never as a faulted task.
			return Task.Run(() => {
				return Backend.Instance.send<T>(name, parameters).Result;
			});
		}
	}
}
