// Stand-in for the Unity engine's Resources, TextAsset, PlayerPrefs, Application and Debug (files under the output folder and the persistent data path).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; set; } = "";
	}

	// Files under Resources/ in the output folder: a TextAsset is path.json, Sprites are the PNG files of a folder.
	public static class Resources
	{
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(Root, path + ".json");
			if (typeof(T) != typeof(TextAsset) || !File.Exists(file))
				return null;
			return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		// One Sprite per PNG file, named after it, in numeric order (0, 1, 2, ..., 10).
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (typeof(T) != typeof(Sprite) || !Directory.Exists(dir))
				return new T[0];
			return Directory.GetFiles(dir, "*.png").Select(Path.GetFileNameWithoutExtension)
				.OrderBy(n => int.TryParse(n, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : int.MaxValue)
				.ThenBy(n => n, StringComparer.Ordinal)
				.Select(n => (T)(Object)new Sprite { name = n }).ToArray();
		}
	}

	// Kept as key=value lines in playerprefs.txt in the persistent data path, written on each SetInt.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> _values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, int> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int eq = line.LastIndexOf('=');
							if (eq > 0 && int.TryParse(line.Substring(eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
								_values[line.Substring(0, eq)] = v;
						}
				}
				return _values;
			}
		}

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
		}

		internal static void Reload() => _values = null;
	}

	public static class Application
	{
		// PERSISTENT_DATA_PATH when set, else a folder under the user's local application data; created when missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					path = Path.Combine(string.IsNullOrEmpty(local) ? Path.GetTempPath() : local, "PlatformGame");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// There is no browser: the URL is printed.
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
