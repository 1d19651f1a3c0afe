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
}
