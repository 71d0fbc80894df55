// Stand-in for UnityEngine.PlayerPrefs (engine outside code): kept in memory, read from and
// written by Save() to a file under persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FILE_NAME = "PlayerPrefs.txt";

		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					// Unity keeps prefs in a store of the platform, such as the registry on
					// Windows, not in a tab-separated text file.
					string path = Path.Combine(Application.persistentDataPath, FILE_NAME);
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path).Where(l => l.Contains("\t")))
						{
							values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, FILE_NAME), Values.Select(v => v.Key + "\t" + v.Value));
		}

		internal static void Reset()
		{
			values = null;
		}
	}
}
