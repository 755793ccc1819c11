// Stand-in for the game's HTTP server: POST /{command} with a JSON body; checks the command's
// fields and answers 200 with the Base64 of the JSON reply ({} or {"Error":{"id","desc"}}).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public static class GameServer
{
	static readonly Dictionary<string, string[]> commands = new Dictionary<string, string[]>
	{
		["StartTournamentMatch"] = new[] { "userId", "opponentId" },
		["SaveMatchResult"] = new[] { "winnerId", "description" }
	};

	static HttpListener listener;

	public static void Start(int port)
	{
		HttpListener l = listener = new HttpListener();
		l.Prefixes.Add("http://127.0.0.1:" + port + "/");
		l.Start();
		Task.Run(async () =>
		{
			while (l.IsListening)
			{
				try
				{
					Answer(await l.GetContextAsync());
				}
				catch
				{
				}
			}
		});
	}

	public static void Stop()
	{
		listener?.Close();
	}

	static void Answer(HttpListenerContext context)
	{
		string name = context.Request.Url.AbsolutePath.Substring(1);
		JsonNode body = null;
		try
		{
			body = JsonNode.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
		}
		catch
		{
		}
		string reply = "{}";
		if (!commands.TryGetValue(name, out string[] fields))
			reply = Error(1, "Unknown command " + name);
		else
		{
			foreach (string field in fields)
			{
				// Ids are non-zero numbers; other fields non-empty strings.
				JsonValue v = (body as JsonObject)?[field] as JsonValue;
				if (!(field.EndsWith("Id") ? v != null && v.TryGetValue(out double d) && d != 0 : v != null && v.TryGetValue(out string s) && s != ""))
				{
					reply = Error(2, "Missing " + field);
					break;
				}
			}
		}
		byte[] bytes = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(reply)));
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	static string Error(int id, string desc)
	{
		return new JsonObject { ["Error"] = new JsonObject { ["id"] = id, ["desc"] = desc } }.ToJsonString();
	}
}
