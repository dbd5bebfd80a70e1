// Stand-in for the NGUI interface kit: only the widgets and members that the game's scripts use.
// Nothing is drawn; each keeps what the scripts set.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public UIAtlas atlas;
}

/// <summary>The press-scale effect: it has no members the game calls.</summary>
public class UIButtonScale : MonoBehaviour
{
}

/// <summary>A checkbox: a tap flips its value, as NGUI's does.</summary>
public class UIToggle : MonoBehaviour
{
	public bool value;

	void OnClick()
	{
		value = !value;
	}
}
