// Stand-in for the Android Native plugin's singleton access: one kept GameObject per manager type, made on first use.
using System.Collections.Generic;
using UnityEngine;

public static class SA_Singleton<T> where T : MonoBehaviour
{
	public static T instance { get { return SingletonObjects.Get<T>(); } }
}

/// <summary>
/// The objects made so far, by type. Not in the generic class, so that a reset of static fields reaches it.
/// Also used by the iOS plugin's ISN_Singleton.
/// </summary>
internal static class SingletonObjects
{
	static Dictionary<System.Type, MonoBehaviour> made = new Dictionary<System.Type, MonoBehaviour>();

	public static T Get<T>() where T : MonoBehaviour
	{
		MonoBehaviour m;
		// Unity's == null: a destroyed object counts as missing and is made again.
		if (!made.TryGetValue(typeof(T), out m) || m == null)
		{
			GameObject go = new GameObject(typeof(T).Name);
			m = go.AddComponent<T>();
			UnityEngine.Object.DontDestroyOnLoad(go);
			made[typeof(T)] = m;
		}
		return (T)m;
	}
}
