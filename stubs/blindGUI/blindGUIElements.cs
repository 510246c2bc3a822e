// Stand-in for the blindGUI package's element classes (container, layer, button, controller); nothing is drawn.
using UnityEngine;

/// <summary>An element with a background picture.</summary>
public class blindGUITexturedContainer : blindGUIParentElement
{
	public Texture m_backgroundTexture;
	/// <summary>Rotation in degrees.</summary>
	public float m_angle;
}

/// <summary>A full-screen group of elements.</summary>
public class blindGUILayer : blindGUITexturedContainer
{
	/// <summary>Re-reads the children after elements were added, moved or re-ordered. Nothing is drawn, so nothing to redo.</summary>
	public void UpdateLayout()
	{
	}
}

/// <summary>A clickable element. A click on an enabled button calls m_buttonClickDelegate.</summary>
public class blindGUIButton : blindGUIParentElement
{
	public delegate void ButtonClickDelegate(blindGUIButton sender);

	public enum BUTTON_TYPE
	{
		BUTTON_TYPE_PRESS,
		BUTTON_TYPE_TOGGLE
	}

	public BUTTON_TYPE m_buttonType;
	/// <summary>Toggle buttons: whether it is down.</summary>
	public bool m_pushed;
	public ButtonClickDelegate m_buttonClickDelegate;

	/// <summary>A mouse click on the button: a toggle flips m_pushed, then the delegate is called.</summary>
	public void Press()
	{
		if (!m_enabled) return;
		if (m_buttonType == BUTTON_TYPE.BUTTON_TYPE_TOGGLE) m_pushed = !m_pushed;
		if (m_buttonClickDelegate != null) m_buttonClickDelegate(this);
	}
}

/// <summary>The root that draws the layers under it.</summary>
public class blindGUIController : MonoBehaviour
{
}
