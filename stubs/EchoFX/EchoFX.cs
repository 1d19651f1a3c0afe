// Stand-in for the Echo FX library: no rendering; effect objects record the glyph cell shown and the effect events running.
using System.Collections.Generic;
using UnityEngine;

public class EchoGameObject : MonoBehaviour
{
	// The glyph grid: cell size in UV units, cells a row, cells in all.
	public float cellWidth, cellHeight;
	public int columns, cellCount;
	/// <summary>The cell shown.</summary>
	public int cell;

	/// <summary>The EchoGameObject on the active object of that name, or null.</summary>
	public static EchoGameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<EchoGameObject>();
	}

	public void UVSetMake(float width, float height, int columns, int count)
	{
		cellWidth = width;
		cellHeight = height;
		this.columns = columns;
		cellCount = count;
	}

	public void UVSet(int cell) { this.cell = cell; }

	public void ShaderSetCell_echoUV(int cell, float width, float height, int columns, int count)
	{
		UVSetMake(width, height, columns, count);
		this.cell = cell;
	}
}

public class EchoFXEvent
{
	/// <summary>The effect events started and not destroyed.</summary>
	public static List<EchoFXEvent> events = new List<EchoFXEvent>();

	public EchoGameObject target;
	public Vector4 from, to;
	public float duration, perSecond;
	public bool stopped;

	/// <summary>Starts an RGBA pulse on the target from one colour to another.</summary>
	public static void Animate_echoRGBA1(EchoGameObject target, Vector4 from, Vector4 to, float duration, float perSecond)
	{
		EchoFXEvent e = new EchoFXEvent();
		e.target = target;
		e.from = from;
		e.to = to;
		e.duration = duration;
		e.perSecond = perSecond;
		events.Add(e);
	}

	public static void StopAllEvents()
	{
		foreach (EchoFXEvent e in events) e.stopped = true;
	}

	public static void DestroyAllEvents() { events.Clear(); }
}
