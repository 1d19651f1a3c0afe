using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Labir;
using MazeHost;
using UnityEngine;
using Xunit;

// Jobs 20-24: the picture boards, the older menu and the UI helpers.
public class ExtrasTests
{
    [Fact]
    public void OlderMenuLoadsTheMazeOfItsButton()
    {
        Fresh.Launch("Menu");
        Fresh.Frames(1);
        Assert.Contains("Lab 6x8", GUI.buttons);
        Assert.Equal(8, GUI.buttons.Count);
        Assert.True(Game.Click("Lab 8x12"));
        Assert.Equal("Lab8x12", EngineLoop.level);
        Assert.NotNull(GameObject.Find("Control"));
    }

    [Fact]
    public void UiHelpersFitColliderOnceAndRootToTheLogo()
    {
        Fresh.Launch("Menu");
        GameObject parent = Make.Obj("widget");
        UIWidget w = Make.Add<UIWidget>(parent);
        w.SetDimensions(200, 80);
        GameObject child = Make.Obj("collider", parent);
        BoxCollider box = Make.Add<BoxCollider>(child);
        Make.Add<ColBoxResize>(child);
        Fresh.Frames(1);
        Assert.Equal(new Vector3(200, 80, 1), box.size);
        w.SetDimensions(300, 90);
        Fresh.Frames(1);
        Assert.Equal(new Vector3(200, 80, 1), box.size);

        GameObject root = Make.Obj("root");
        UIRoot ui = Make.Add<UIRoot>(root);
        GameObject logo = Make.Obj("logo");
        Make.Add<UIWidget>(logo).SetDimensions(1000, 500);
        Make.Add<FullScreenReSizer>(logo).UIroot = root;
        Fresh.Frames(1);
        Assert.Equal(500, ui.manualHeight);
        Make.Add<UIWidget>(Make.Obj("tall")).SetDimensions(800, 900);
        GameObject tall = GameObject.Find("tall");
        Make.Add<FullScreenReSizer>(tall).UIroot = root;
        Fresh.Frames(1);
        Assert.Equal(450, ui.manualHeight);
    }

    // The root objects that a board made since the snapshot, by their component of type T exactly (a Cell is a DesignPhotoCell too).
    static List<T> Made<T>(HashSet<GameObject> before) where T : Component
    {
        return EngineLoop.all.Where(g => !before.Contains(g) && g.transform.parent == null)
            .Select(g => g.GetComponent(typeof(T).Name) as T).Where(t => t != null).ToList();
    }

    [Fact]
    public void TextureBoardLaysTheMazeWithRandomOuterWallsAndAHiddenBall()
    {
        Fresh.Launch("Lab6x9");
        Fresh.Frames(1);
        Control c = Fresh.Find<Control>("Control");
        var before = new HashSet<GameObject>(EngineLoop.all);
        MkTextureControl t = Make.Add<MkTextureControl>(Make.Obj("Texture"));
        t.Base = c.Base; t.Floor = c.Floor; t.Ball = c.Ball;
        t.mat = new Material { name = "texture" };
        Fresh.Frames(1);
        Assert.Empty(EngineLoop.errors);
        List<Cell> cells = Made<Cell>(before);
        Assert.Equal(11 * 17, cells.Count);
        var outer = new List<bool>();
        foreach (Cell cell in cells)
        {
            Ccells m = Control.lab.cells[cell.yc + 1, cell.xc + 1];
            if (cell.xc > 0) Assert.Equal(m.xlEdgeLeft != 0, cell.WoodT.activeSelf);
            else outer.Add(cell.WoodT.activeSelf);
            if (cell.yc > 0) Assert.Equal(m.xlEdgeTop != 0, cell.WoodL.activeSelf);
            else outer.Add(cell.WoodL.activeSelf);
        }
        // 28 outer walls at random: the maze alone would close them all.
        Assert.Contains(true, outer);
        Assert.Contains(false, outer);
        Assert.Same(t.mat, Made<Floor>(before).Single().plane.GetComponent<Renderer>().material);
        Assert.False(Made<Player>(before).Single().gameObject.activeSelf);
    }

    [Fact]
    public void DesignPhotoBoardLaysTheTrimmedMazeWithGoalAndADisabledBall()
    {
        Fresh.Launch("Lab6x9");
        Fresh.Frames(1);
        Control c = Fresh.Find<Control>("Control");
        GameObject copy = (GameObject)Object.Instantiate(c.Base, Vector3.zero, Quaternion.identity);
        Cell shape = copy.GetComponent<Cell>();
        DesignPhotoCell pc = Make.Add<DesignPhotoCell>(copy);
        pc.plane = shape.plane; pc.WoodL = shape.WoodL; pc.WoodT = shape.WoodT;
        GameObject prefab = EngineLoop.Prefab(copy);
        var before = new HashSet<GameObject>(EngineLoop.all);
        DesignPhotoControl d = Make.Add<DesignPhotoControl>(Make.Obj("Photo"));
        d.Base = prefab; d.Floor = c.Floor; d.Ball = c.Ball; d.Win = c.Win; d.Winold = c.Winold;
        Fresh.Frames(1);
        Assert.Empty(EngineLoop.errors);
        List<DesignPhotoCell> cells = Made<DesignPhotoCell>(before);
        Assert.Equal(12 * 18, cells.Count);
        var lab = (Labirint)typeof(DesignPhotoControl).GetField("lab", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        foreach (DesignPhotoCell cell in cells)
        {
            Ccells m = lab.cells[cell.yc + 1, cell.xc + 1];
            Assert.Equal(cell.xc < 11 && m.xlEdgeTop != 0, cell.WoodL.activeSelf);
            Assert.Equal(cell.yc < 17 && m.xlEdgeLeft != 0, cell.WoodT.activeSelf);
            if (cell.xc == 11 || cell.yc == 17) Assert.False(cell.plane.activeSelf);
        }
        Floor floor = Made<Floor>(before).Single();
        Assert.Equal(new Vector3(0, -1, 0), floor.transform.position);
        Assert.NotNull(floor.plane.GetComponent<Renderer>().material);
        Player ball = Made<Player>(before).Single();
        Assert.Equal("Winold(Clone)", ball.winwin.name);
        Assert.Equal(new Vector3(8, 0, -5), ball.winwin.transform.position);
        Assert.False(ball.enabled);
    }
}
