// Stand-in for Easy Save 2: a working replacement that keeps each key's value in one text file
// under Application.persistentDataPath, so saved values survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
	static string file => Path.Combine(Application.persistentDataPath, "ES2.txt");

	static Dictionary<string, string> read() =>
		File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();

	public static bool Exists(string key) => read().ContainsKey(key);

	public static T Load<T>(string key) => (T)Convert.ChangeType(read()[key], typeof(T), CultureInfo.InvariantCulture);

	public static void Save<T>(T value, string key)
	{
		Dictionary<string, string> values = read();
		values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
	}
}
