/*
 * Launches scenes through Fresh, steps frames with Fresh.Frames, then checks what the scripts
 * built: the older menu's buttons and the level they load, the UI root's height, a grid cell's
 * collider size, and the walls, floor, goal and ball of the two picture boards. Board pieces come
 * from Roots<T>, which looks only at root objects and matches components by exact type name. Wall
 * states are compared with the maze's edge values, read one row and one column in because of the
 * border ring.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Labir;
using MazeHost;
using UnityEngine;
using Xunit;

// The picture boards, the older menu and the UI helpers.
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
        // The button's label has a space, but the scene it loads has none.
        Assert.Equal("Lab8x12", EngineLoop.level);
        Assert.NotNull(GameObject.Find("Control"));
    }

    // The loader's root fits its logo to the screen; a grid cell's collider takes the cell sprite's size, once.
    [Fact]
    public void UiHelpersFitColliderOnceAndRootToTheLogo()
    {
        Fresh.Launch();
        UIRoot root = Fresh.Find<UIRoot>("UI Root");
        Fresh.Frames(3);
        // The 1024 x 512 logo: 512 high fits a 1280 x 720 screen before its width does (576).
        Assert.Equal(512, root.manualHeight);
        Game.Click("Easy");
        Game.Wait(1);
        UISprite cell = Fresh.Find<UISprite>("btn00");
        BoxCollider box = Fresh.Find<BoxCollider>("btn00cld");
        Assert.Equal(new Vector3(cell.width, cell.height, 1), box.size);
        Vector3 first = box.size;
        cell.SetDimensions(cell.width + 100, cell.height + 10);
        Fresh.Frames(1);
        // After the sprite grows by 100 by 10 and a frame runs, the collider keeps its first size.
        Assert.Equal(first, box.size);
    }

    // The root objects of the scene by their component of type T exactly (a Cell is a DesignPhotoCell too).
    static List<T> Roots<T>() where T : Component
    {
        return EngineLoop.all.Where(g => g.transform.parent == null)
            .Select(g => g.GetComponent(typeof(T).Name) as T).Where(t => t != null).ToList();
    }

    [Fact]
    public void TextureBoardLaysTheMazeWithRandomOuterWallsAndAHiddenBall()
    {
        Fresh.Launch("MkTexture");
        Fresh.Frames(1);
        Assert.Empty(EngineLoop.errors);
        MkTextureControl t = Fresh.Find<MkTextureControl>("MkTexture");
        List<Cell> cells = Roots<Cell>();
        Assert.Equal(11 * 17, cells.Count);
        var outer = new List<bool>();
        foreach (Cell cell in cells)
        {
            // WoodT follows the left edge and WoodL the top edge; on the first column or first row
            // the wall is collected into outer instead of checked.
            Ccells m = Control.lab.cells[cell.yc + 1, cell.xc + 1];
            if (cell.xc > 0) Assert.Equal(m.xlEdgeLeft != 0, cell.WoodT.activeSelf);
            else outer.Add(cell.WoodT.activeSelf);
            if (cell.yc > 0) Assert.Equal(m.xlEdgeTop != 0, cell.WoodL.activeSelf);
            else outer.Add(cell.WoodL.activeSelf);
        }
        // 28 outer walls at random: the maze alone would close them all.
        Assert.Contains(true, outer);
        Assert.Contains(false, outer);
        // Assert.Same checks the reference: the floor's renderer holds the control's material
        // object itself, not a copy.
        Assert.Same(t.mat, Roots<Floor>().Single().plane.GetComponent<Renderer>().material);
        Assert.False(Roots<Player>().Single().gameObject.activeSelf);
    }

    [Fact]
    public void DesignPhotoBoardLaysTheTrimmedMazeWithGoalAndADisabledBall()
    {
        Fresh.Launch("DesignPhoto");
        Fresh.Frames(1);
        Assert.Empty(EngineLoop.errors);
        List<DesignPhotoCell> cells = Roots<DesignPhotoCell>();
        Assert.Equal(12 * 18, cells.Count);
        // lab is a private static field, so it is read by reflection.
        var lab = (Labirint)typeof(DesignPhotoControl).GetField("lab", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        foreach (DesignPhotoCell cell in cells)
        {
            Ccells m = lab.cells[cell.yc + 1, cell.xc + 1];
            // Of the 12 x 18 cells, the last column (xc 11) never shows WoodL and the last row (yc
            // 17) never shows WoodT, whatever the maze holds.
            Assert.Equal(cell.xc < 11 && m.xlEdgeTop != 0, cell.WoodL.activeSelf);
            Assert.Equal(cell.yc < 17 && m.xlEdgeLeft != 0, cell.WoodT.activeSelf);
            if (cell.xc == 11 || cell.yc == 17) Assert.False(cell.plane.activeSelf);
        }
        Floor floor = Roots<Floor>().Single();
        Assert.Equal(new Vector3(0, -1, 0), floor.transform.position);
        Assert.NotNull(floor.plane.GetComponent<Renderer>().material);
        Player ball = Roots<Player>().Single();
        Assert.Equal("Winold(Clone)", ball.winwin.name);
        Assert.Equal(new Vector3(8, 0, -5), ball.winwin.transform.position);
        // The ball's object is present, but its Player component is switched off.
        Assert.False(ball.enabled);
    }
}
