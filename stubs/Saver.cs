// Stand-in for SaveGameFree's Saver: saves and loads objects as JSON files (through LitJson) in
// Application.persistentDataPath; a name never saved loads as a new object.
using System.IO;
using LitJson;
using UnityEngine;

namespace SaveGameFree
{
	public enum FormatType { JSON }

	public static class Saver
	{
		static string PathOf(string name) => Path.Combine(Application.persistentDataPath, name);

		public static void Initialize(FormatType format) => Directory.CreateDirectory(Application.persistentDataPath);

		public static void Save<T>(T obj, string name) => File.WriteAllText(PathOf(name), JsonMapper.ToJson(obj));

		public static T Load<T>(string name) where T : new() =>
			File.Exists(PathOf(name)) ? JsonMapper.ToObject<T>(File.ReadAllText(PathOf(name))) : new T();
	}
}
