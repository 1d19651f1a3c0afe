using System.Linq;
using Labir;
using UnityEngine;
using Xunit;

// A maze level is built around the free zones, with its ball, cells, floor, goal and baked walls, and the timer runs.
public class LevelTests
{
	[Fact]
	public void MazeLevelIsBuiltAndTimed()
	{
		Fresh.Launch("Lab6x9");
		Fresh.Frames(2);
		Assert.Empty(EngineLoop.errors);
		Control control = Fresh.Find<Control>("Control");
		Labirint lab = Control.lab;
		Cell[] cells = EngineLoop.all.Select(g => g.GetComponent<Cell>()).Where(c => c != null).ToArray();
		Assert.Equal(7 * 10, cells.Length);
		int walls = 0;
		foreach (Cell c in cells)
		{
			Assert.Equal(new Vector3(8.5f - (c.yc + 0.5f) * 17f / 9, 0, -5.5f + 11f / 6 * (c.xc + 0.5f)), c.transform.position);
			// Board cell (i, j) reads lab.cells[j+1, i+1]; the extra row and column only close the border.
			if (c.xc < 6 && c.yc < 9)
			{
				Assert.Equal(lab.cells[c.yc + 1, c.xc + 1].xlEdgeLeft != 0, c.WoodT.activeSelf);
				Assert.Equal(lab.cells[c.yc + 1, c.xc + 1].xlEdgeTop != 0, c.WoodL.activeSelf);
			}
			else Assert.False(c.plane.activeSelf);
			if (c.xc == 6) Assert.False(c.WoodL.activeSelf);
			if (c.yc == 9) Assert.False(c.WoodT.activeSelf);
			foreach (GameObject w in new[] { c.WoodL, c.WoodT })
				if (w.activeSelf)
				{
					walls++;
					Assert.False(w.GetComponent<Wood>().plane.GetComponent<Renderer>().enabled);
				}
		}
		// The free zones (menu button, banner) are out of the maze and shown open.
		Assert.Contains(cells, c => c.plane.activeSelf);

		// The ball at the start cell, scaled to the cell and at the speed for its size; the goal at cell 0,0.
		Player ball = control.ballscr;
		Assert.Equal("Player", ball.tag);
		Assert.Equal(new Vector3(8.5f - 8.5f * 17f / 9, 0, -5.5f + 11f / 6 * 5.5f), ball.transform.position);
		Assert.Equal(11f / 6 * 0.75f, ball.transform.localScale.x, 4);
		Assert.Equal(2750f, ball.speed, 1);
		Assert.Equal(new Vector3(8.5f - 0.5f * 17f / 9, 0, -5.5f + 11f / 6 * 0.5f), ball.winwin.transform.position);
		Assert.Equal("Win", ball.winwin.tag);
		Assert.Single(EngineLoop.all, g => g.GetComponent<Floor>() != null);

		// Baked: one mesh with the four corners of every active wall's plane.
		MBaker baker = control.Baker.GetComponentInChildren<MBaker>();
		Mesh baked = baker.GetComponent<MeshFilter>().mesh;
		Assert.True(walls > 20);
		Assert.Equal(4 * walls, baked.vertices.Length);
		Assert.Equal(6 * walls, baked.triangles.Length);

		Assert.Equal("TIME 00:45", Fresh.Find<UILabel>("Time").text);
		Fresh.Frames(31);
		Assert.Equal("TIME 00:44", Fresh.Find<UILabel>("Time").text);

		// Built again, as Start_inst's cleanup allows: the old board and goal are gone.
		control.Start_inst(6, 9);
		Assert.Single(EngineLoop.all, g => g.tag == "Win");
		Assert.Equal(7 * 10, EngineLoop.all.Count(g => g.GetComponent<Cell>() != null));
		Assert.Empty(EngineLoop.errors);
	}
}
