// Plain stand-in of the Anti-Cheat Toolkit: ObscuredPrefs keeps values in PlayerPrefs under obscured keys
// and values (a reversible XOR-and-Base64 encoding); the detectors keep their callbacks and never fire here.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static string cryptoKey = "e806f6";

		static string Encrypt(string text)
		{
			byte[] data = Encoding.UTF8.GetBytes(text), key = Encoding.UTF8.GetBytes(cryptoKey);
			for (int i = 0; i < data.Length; i++) data[i] ^= key[i % key.Length];
			return Convert.ToBase64String(data);
		}
		static string Decrypt(string text)
		{
			byte[] data = Convert.FromBase64String(text), key = Encoding.UTF8.GetBytes(cryptoKey);
			for (int i = 0; i < data.Length; i++) data[i] ^= key[i % key.Length];
			return Encoding.UTF8.GetString(data);
		}
		static void Set(string key, string value) { PlayerPrefs.SetString(Encrypt(key), Encrypt(value)); }
		static string Get(string key)
		{
			string stored = PlayerPrefs.GetString(Encrypt(key), null);
			return stored == null ? null : Decrypt(stored);
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0)
		{
			float v;
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(Encrypt(key)); }
		public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(Encrypt(key)); }
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>
	/// Detection never runs in this stub: StartDetection only stores the callback and nothing calls
	/// it, unlike the toolkit, which starts checking and calls the callback when it finds cheating.
	/// </summary>
	public static class ObscuredCheatingDetector { public static Action Detected; public static void StartDetection(Action callback) { Detected = callback; } }
	public static class SpeedHackDetector { public static Action Detected; public static void StartDetection(Action callback) { Detected = callback; } }
	public static class InjectionDetector { public static Action Detected; public static void StartDetection(Action callback) { Detected = callback; } }
}
