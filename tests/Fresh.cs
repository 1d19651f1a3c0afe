using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CodeStage.AntiCheat.ObscuredTypes;
using MazeHost;
using UnityEngine;

// A fresh launch: every static field of the game and the stand-ins back to its first value, then a scene.
public static class Fresh
{
    static List<KeyValuePair<FieldInfo, object>> first;

    // Collections are copied, so a test's changes never reach the recorded first value.
    static object Copy(object v)
    {
        if (v is Array) return ((Array)v).Clone();
        if (v is System.Random) return new System.Random(1);
        if (v is ICollection && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
        return v;
    }

    public static void Launch(string scene = "loader")
    {
        if (first == null)
        {
            first = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in typeof(GamePlay).Assembly.GetTypes().Concat(typeof(Game).Assembly.GetTypes()))
            {
                if (t.ContainsGenericParameters || t.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) first.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            }
        }
        foreach (var f in first) f.Key.SetValue(null, Copy(f.Value));
        Game.Setup(null);
        UnityEngine.Debug.output = null;
        EngineLoop.Load(scene);
    }

    // The menu started once (the prefs key set), then again on this saved progress.
    public static void MenuWith(string unlocked, string times = null)
    {
        Launch();
        Frames(3);
        ObscuredPrefs.SetString("Sublevel_Unlocked", unlocked);
        if (times != null) ObscuredPrefs.SetString("Times", times);
        Application.LoadLevel("MainLevel");
        Frames(2);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineLoop.Frame();
    }

    public static T Find<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }
}
