// Stand-in for the NGUI 2.x user-interface library: the widget, sprite, atlas, label, font,
// panel, anchor and root components as src/ uses them. Nothing is drawn; each keeps the state
// the scripts set and read back. The project's atlases are not here, so an atlas answers every
// sprite name with a blank sprite of a fixed size.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color mColor = Color.white;
	public int mDepth;
	public Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
}

public class UISprite : UIWidget
{
	public UIAtlas mAtlas;
	public string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UIAtlas : MonoBehaviour
{
	/// <summary>An atlas entry: its outer rectangle gives the sprite's size in pixels.</summary>
	public class Sprite
	{
		public string name;
		public Rect outer = new Rect(0f, 0f, 64f, 64f);
	}

	public Material material;
	public List<Sprite> sprites = new List<Sprite>();

	public Material spriteMaterial { get { return material; } set { material = value; } }

	public Sprite GetSprite(string name)
	{
		Sprite s = sprites.Find(x => x.name == name);
		if (s == null) {
			s = new Sprite { name = name };
			sprites.Add(s);
		}
		return s;
	}
}

public class UIFont : MonoBehaviour { }

public class UILabel : UIWidget
{
	public UIFont mFont;
	public string mText = "";

	public UIFont font { get { return mFont; } set { mFont = value; } }
	public string text { get { return mText; } set { mText = value; } }
}

public class UIPanel : MonoBehaviour
{
	public Vector4 mClipRange;
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;
}

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
}
