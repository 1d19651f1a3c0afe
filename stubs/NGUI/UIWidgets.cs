// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite), UIRoot and UIButton: they only hold what is set on them.
using UnityEngine;

// Base of everything NGUI draws: size, depth and colour.
public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public int depth = 0;
	public Color color = new Color(1f, 1f, 1f, 1f);

	// The alpha is the colour's alpha.
	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}

// A text widget.
public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

// A widget showing one sprite of an atlas, by name.
public class UISprite : UIWidget
{
	public string spriteName = "";
}

// The root of an NGUI hierarchy; its manual height sets the virtual screen height.
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

// A button; only its sprite for the normal state is held.
public class UIButton : MonoBehaviour
{
	public string normalSprite = "";
}
