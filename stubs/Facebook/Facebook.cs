// Stand-in for the Facebook SDK (Facebook.Unity): sign-in state and a Graph API call that only
// knows picture queries with redirect=false, answered at once with the URL of the local blank.png.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET
	}

	public delegate void FacebookDelegate<T>(T result);

	public interface IGraphResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public class GraphResult : IGraphResult
	{
		public GraphResult(string error, string rawResult)
		{
			Error = error;
			RawResult = rawResult;
		}

		public string Error { get; }
		public string RawResult { get; }
	}

	public static class FB
	{
		/// <summary>False until the host signs in.</summary>
		public static bool IsLoggedIn;

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			if (!IsLoggedIn)
				callback(new GraphResult("Not signed in", null));
			else if (Regex.IsMatch(query, "^/[^/?]+/picture") && query.Contains("redirect=false"))
				callback(new GraphResult(null, "{\"data\":{\"url\":\"" + new Uri(Path.Combine(AppContext.BaseDirectory, "blank.png")).AbsoluteUri + "\"}}"));
			else
				callback(new GraphResult("Unsupported query " + query, null));
		}
	}
}
