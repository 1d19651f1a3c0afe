/*
 * Holds a lazily built, process-wide table of background sprite records, each naming a scene
 * object and keyed by consecutive numbers from 0. Init builds that table from the "true" layout of
 * MkAthlasMap, and GoReInit later binds each record to the scene GameObject with its name. Reading
 * SpriteList runs Init on first use. GoReInit reads the backing field directly, so Init or
 * SpriteList must have run before it is called.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BgndSprites
{
    /// <summary>
    /// Backing store for SpriteList; it stays null until Init runs. Because it is public, setting
    /// it back to null makes the next SpriteList read rebuild it.
    /// </summary>
    public static Dictionary<int, BgndSprite> SpriteList_ = null;
    public static Dictionary<int, BgndSprite> SpriteList
    {
        get
        {
            if (SpriteList_ == null)
                Init();
            return SpriteList_;
        }
    }

    /// <summary>
    /// Returns a fresh map from layout key to a record naming its GameObject. "test" and "true"
    /// both use the same fourteen keys but spread them differently over the names, and any other
    /// mode yields an empty map. Keys are unique within each case, so Add never throws here.
    /// </summary>
    public static Dictionary<int, BgndSprite> MkAthlasMap(string mode)
        {
        Dictionary<int, BgndSprite> m = new Dictionary<int, BgndSprite>();
        switch(mode)
            {
            case "test":
                m.Add(1, new BgndSprite("BackGround"));
                m.Add(5, new BgndSprite("BackGround"));
                m.Add(10, new BgndSprite("BackGround"));
                m.Add(14, new BgndSprite("BackGround"));
                m.Add(19, new BgndSprite("BackGround"));

                m.Add(22, new BgndSprite("BackGround1"));
                m.Add(24, new BgndSprite("BackGround1"));
                m.Add(33, new BgndSprite("BackGround1"));
                m.Add(38, new BgndSprite("BackGround1"));
                m.Add(40, new BgndSprite("BackGround1"));

                m.Add(42, new BgndSprite("BackGround2"));
                m.Add(43, new BgndSprite("BackGround2"));
                m.Add(47, new BgndSprite("BackGround2"));
                m.Add(49, new BgndSprite("BackGround2"));
                break;

            case "true":
                m.Add(1, new BgndSprite("BackGround"));
                m.Add(5, new BgndSprite("BackGround"));
                m.Add(10, new BgndSprite("BackGround"));
                m.Add(14, new BgndSprite("BackGround"));
                m.Add(19, new BgndSprite("BackGround"));
                m.Add(22, new BgndSprite("BackGround"));
                m.Add(24, new BgndSprite("BackGround"));
                m.Add(33, new BgndSprite("BackGround"));

                m.Add(38, new BgndSprite("BackGround1"));
                m.Add(40, new BgndSprite("BackGround1"));

                m.Add(42, new BgndSprite("BackGround1"));
                m.Add(43, new BgndSprite("BackGround1"));
                m.Add(47, new BgndSprite("BackGround1"));
                m.Add(49, new BgndSprite("BackGround1"));
                break;
            }
        return m;
        }

    public static void GoReInit()
        {
        // Cache of objects already found by name, so later records sharing a name skip another
        // GameObject.Find search.
        Dictionary<string, GameObject> m = new Dictionary<string, GameObject>();
        foreach(KeyValuePair<int, BgndSprite> b in SpriteList_)
            {
            GameObject go = null;

            m.TryGetValue(b.Value.goName, out go);
            if (go == null)
                {
                go = GameObject.Find(b.Value.goName);
                if (go != null)
                    m.Add(b.Value.goName, go);
                }
            // A record whose object is not in the scene keeps whatever go_ it had before.
            if (go != null)
                b.Value.go_ = go;
            }
        }

    public static void Init()
        {
        Dictionary<int, BgndSprite> atlas = MkAthlasMap("true");
        int cnt = 0;
        SpriteList_ = new Dictionary<int, BgndSprite>();

        foreach (KeyValuePair<int, BgndSprite> b in atlas)
            {
            // Re-keys the records as 0, 1, 2... in the atlas enumeration order. The atlas key goes
            // in as the first constructor argument, with no GameObject yet; for example, entry 0
            // gets key 1 and "BackGround".
            SpriteList_.Add(cnt++, new BgndSprite(b.Key, b.Value.goName, null));
            }
        }
    }
