// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: strings kept in PlayerPrefs, key and value XOR-ed with the crypto key, base64, with a check.
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		const string DefaultKey = "e7f2b9Qx";

		// Kept here only, never logged or saved.
		static string cryptoKey = DefaultKey;

		public static void SetNewCryptoKey(string key) { cryptoKey = string.IsNullOrEmpty(key) ? DefaultKey : key; }

		public static void SetString(string key, string value)
		{
			byte[] plain = Encoding.UTF8.GetBytes(value ?? "");
			byte[] data = new byte[plain.Length + 4];
			Xor(plain).CopyTo(data, 0);
			System.BitConverter.GetBytes(Check(plain)).CopyTo(data, plain.Length);
			PlayerPrefs.SetString(Key(key), System.Convert.ToBase64String(data));
		}

		/// <summary>The value, or "" when there is none or it does not read back with the current key.</summary>
		public static string GetString(string key)
		{
			byte[] data;
			try { data = System.Convert.FromBase64String(PlayerPrefs.GetString(Key(key))); }
			catch (System.FormatException) { return ""; }
			if (data.Length < 4) return "";
			byte[] plain = new byte[data.Length - 4];
			System.Array.Copy(data, plain, plain.Length);
			plain = Xor(plain);
			if (System.BitConverter.ToUInt32(data, plain.Length) != Check(plain)) return "";
			return Encoding.UTF8.GetString(plain);
		}

		// The key is obscured too, so a plain PlayerPrefs key of the same name is another value.
		static string Key(string key) { return System.Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(key))); }

		static byte[] Xor(byte[] bytes)
		{
			byte[] r = new byte[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
				r[i] = (byte)(bytes[i] ^ cryptoKey[i % cryptoKey.Length]);
			return r;
		}

		// FNV-1a over the key and the value, so a wrong key or damaged text fails the check.
		static uint Check(byte[] plain)
		{
			uint h = 2166136261;
			foreach (char c in cryptoKey) h = (h ^ c) * 16777619;
			foreach (byte b in plain) h = (h ^ b) * 16777619;
			return h;
		}
	}
}
