// Stand-in for Unity's runtime services (Debug, Time, Input, Screen, Application, WWW,
// JsonUtility) and the serialization attributes. Time and Input are set by Host and by the host
// program; WWW does real HTTP with HttpClient and reads file:// URLs.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float realtimeSinceStartup;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 1000;
	}

	/// <summary>The host feeds the pointer: position, left button held, touch count.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static int touchCount;
		public static bool leftButtonHeld;
		internal static bool wasHeld;

		public static bool GetMouseButton(int button)
		{
			return button == 0 && leftButtonHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetMouseButton(button) && !wasHeld;
		}
	}

	public static class Application
	{
		public static int loadedLevel
		{
			get { return Host.loadedLevel; }
		}

		public static string loadedLevelName
		{
			get { return "Scene" + Host.loadedLevel; }
		}

		/// <summary>Asked for inside a frame, the load happens at the frame's end.</summary>
		public static void LoadLevel(int index)
		{
			Host.LoadLevel(index);
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
		}
	}

	/// <summary>A download: GET, or POST when there is a body; a coroutine that yields it waits until it is done.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		byte[] data = new byte[0];
		string errorText;
		volatile bool done;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, byte[] postData)
		{
			if (url.StartsWith("file://"))
			{
				Load(() => Task.FromResult(File.ReadAllBytes(new Uri(url).LocalPath))).Wait();
				return;
			}
			Task.Run(() => Load(async () =>
			{
				using (HttpResponseMessage response = postData == null ? await client.GetAsync(url) : await client.PostAsync(url, new ByteArrayContent(postData)))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					return body;
				}
			}));
		}

		async Task Load(Func<Task<byte[]>> read)
		{
			try
			{
				data = await read();
			}
			catch (Exception e)
			{
				errorText = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public string error { get { return errorText; } }
		public Texture texture { get { return new Texture { data = data }; } }

		/// <summary>Lets go of the downloaded bytes, as Unity frees the request's native buffer.</summary>
		public void Dispose()
		{
			data = new byte[0];
		}
	}
}
