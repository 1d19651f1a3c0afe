using System.Collections.Generic;
using System.Linq;
using Labir;
using Xunit;

public class MazeTests
{
    // tree() is random (unseeded), so every shape is generated several times.
    const int Runs = 20;

    // Lab.Start builds 20x40 with no empty spaces.
    [Theory]
    [InlineData(20, 40)]
    [InlineData(6, 9)]
    [InlineData(28, 42)]
    public void MazeWithoutEmptySpacesIsClosedConsistentAndConnected(int xd, int yd)
    {
        for (int run = 0; run < Runs; run++)
            CheckMaze(xd, yd, null);
    }

    // U bounds as Control.ComputeEmptySpase sets them: XminU/XmaxU are 0-based board rows (along yd),
    // YminU/YmaxU 0-based board columns (along xd); a button over a corner may spill past the edge.
    [Theory]
    [InlineData(11, 17, -1, 1, 9, 11)]
    [InlineData(11, 17, 3, 4, 5, 6)]
    public void EmptySpaseIsKeptOutOfTheMazeAndWalledOff(int xd, int yd, int xminU, int xmaxU, int yminU, int ymaxU)
    {
        for (int run = 0; run < Runs; run++)
            CheckMaze(xd, yd, new List<EmptySpase> { Space(xminU, xmaxU, yminU, ymaxU) });
    }

    // The free version passes a menu button and a banner strip together.
    [Fact]
    public void ButtonAndBannerSpacesTogether()
    {
        for (int run = 0; run < Runs; run++)
            CheckMaze(20, 40, new List<EmptySpase> { Space(-1, 1, 17, 20), Space(30, 41, -1, 0) });
    }

    static EmptySpase Space(int xminU, int xmaxU, int yminU, int ymaxU) =>
        new EmptySpase { XminU = xminU, XmaxU = xmaxU, YminU = yminU, YmaxU = ymaxU };

    // cells is [row y, column x], 1..yd by 1..xd inside a one-cell border ring. Edges: 1 wall, 0 open,
    // 2 never set. A cell's right/bottom edge equals the left/top edge of the cell beyond it, so the
    // board's right and bottom border live in the ring's left/top edges (what Control reads).
    static void CheckMaze(int xd, int yd, List<EmptySpase> spaces)
    {
        var lab = new Labirint(xd, yd, spaces);
        lab.tree();
        var c = lab.cells;
        Assert.Equal((yd + 2, xd + 2), (c.GetLength(0), c.GetLength(1)));

        // Same test Control uses for board cell (i = x - 1, j = y - 1), after Labirint normalized the spaces.
        bool InSpace(int y, int x) => spaces != null && spaces.Any(e =>
            e.YminU <= x - 1 && x - 1 <= e.YmaxU && e.XminU <= y - 1 && y - 1 <= e.XmaxU);
        bool OnBoard(int y, int x) => y >= 1 && y <= yd && x >= 1 && x <= xd;
        bool Open(int y, int x) => OnBoard(y, x) && !InSpace(y, x);

        var open = new List<(int y, int x)>();
        for (int y = 1; y <= yd; y++)
            for (int x = 1; x <= xd; x++)
            {
                var k = c[y, x];
                if (!Open(y, x))
                {
                    Assert.True(k.ValueS == "x", $"empty-space cell [{y},{x}] was carved into the maze ({k.ValueS})");
                    if (InSpace(y, x + 1) && x < xd) Assert.Equal((0, 0), (k.xlEdgeRight, c[y, x + 1].xlEdgeLeft));
                    if (InSpace(y + 1, x) && y < yd) Assert.Equal((0, 0), (k.xlEdgeBottom, c[y + 1, x].xlEdgeTop));
                    continue;
                }
                open.Add((y, x));
                var sides = new[]
                {
                    (edge: k.xlEdgeLeft, ny: y, nx: x - 1, back: c[y, x - 1].xlEdgeRight),
                    (edge: k.xlEdgeTop, ny: y - 1, nx: x, back: c[y - 1, x].xlEdgeBottom),
                    (edge: k.xlEdgeRight, ny: y, nx: x + 1, back: c[y, x + 1].xlEdgeLeft),
                    (edge: k.xlEdgeBottom, ny: y + 1, nx: x, back: c[y + 1, x].xlEdgeTop),
                };
                foreach (var s in sides)
                {
                    string at = $"cell [{y},{x}] towards [{s.ny},{s.nx}] in {xd}x{yd}";
                    Assert.True(s.edge == 0 || s.edge == 1, $"edge {s.edge} left unset at {at}");
                    if (!Open(s.ny, s.nx))
                        Assert.True(s.edge == 1, $"{(OnBoard(s.ny, s.nx) ? "empty space" : "border")} not walled at {at}");
                    bool backStored = OnBoard(s.ny, s.nx) || s.ny > y || s.nx > x;
                    if (backStored)
                        Assert.True(s.edge == s.back, $"walls disagree ({s.edge} vs {s.back}) at {at}");
                }
            }

        var seen = new HashSet<(int, int)> { open[0] };
        var queue = new Queue<(int y, int x)>(seen);
        while (queue.Count > 0)
        {
            var (y, x) = queue.Dequeue();
            var k = c[y, x];
            foreach (var (edge, ny, nx) in new[] { (k.xlEdgeLeft, y, x - 1), (k.xlEdgeTop, y - 1, x), (k.xlEdgeRight, y, x + 1), (k.xlEdgeBottom, y + 1, x) })
                if (edge == 0 && Open(ny, nx) && seen.Add((ny, nx)))
                    queue.Enqueue((ny, nx));
        }
        Assert.True(seen.Count == open.Count, $"only {seen.Count} of {open.Count} open cells reachable from [{open[0].y},{open[0].x}] in {xd}x{yd}");
    }
}
