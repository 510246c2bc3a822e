// Stand-in for the blindGUI package's element base class (blindGUIParentElement): a GUI element that holds its layout fields.
using UnityEngine;

/// <summary>
/// Every blindGUI element: a component whose fields say where (offset from its aligned spot in
/// the parent, in pixels), how big, how transparent and how scaled it is. Nothing is drawn.
/// </summary>
public class blindGUIParentElement : MonoBehaviour
{
	public enum HALIGN
	{
		Left,
		Center
	}

	public enum VALIGN
	{
		Top,
		Center,
		/// <summary>Placed from the bottom edge, the offset's y counting upward.</summary>
		Bottom
	}

	public HALIGN m_horizontalAlign;
	public VALIGN m_verticalAlign;
	public Vector2 m_offset;
	public Vector2 m_size;
	/// <summary>Which point of the element (0..1 of its size) sits on the aligned spot.</summary>
	public Vector2 m_anchorPoint;
	public float m_alpha = 1f;
	public float m_scale = 1f;
	public bool m_enabled = true;
	/// <summary>Drawing order among siblings.</summary>
	public int z;

	/// <summary>
	/// The element's top-left corner in its parent's area, in pixels (y down). A layer or a
	/// parentless element is placed in the whole screen; a text's or a button's child from its corner.
	/// </summary>
	public Vector2 anchorPointOnScreen()
	{
		float areaW = Screen.width;
		float areaH = Screen.height;
		blindGUIParentElement parent = transform.parent != null ? transform.parent.GetComponent(typeof(blindGUIParentElement)) as blindGUIParentElement : null;
		if (parent != null && !(parent is blindGUILayer))
		{
			areaW = parent.m_size.x * parent.m_scale;
			areaH = parent.m_size.y * parent.m_scale;
		}
		float x = m_horizontalAlign == HALIGN.Center ? areaW / 2f : 0f;
		float y = m_verticalAlign == VALIGN.Center ? areaH / 2f : 0f;
		x += (m_offset.x - m_anchorPoint.x * m_size.x) * m_scale;
		if (m_verticalAlign == VALIGN.Bottom) y = areaH - (m_offset.y + (1f - m_anchorPoint.y) * m_size.y) * m_scale;
		else y += (m_offset.y - m_anchorPoint.y * m_size.y) * m_scale;
		// the children of a text or a button are placed from its own spot; a container's children
		// are measured in the container (callers add the container's point themselves)
		if (parent != null && !(parent is blindGUITexturedContainer)) return parent.ScreenPoint() + new Vector2(x, y);
		return new Vector2(x, y);
	}

	// the element's corner on the whole screen: inside a container (not a layer), the container's corner is added
	Vector2 ScreenPoint()
	{
		Vector2 p = anchorPointOnScreen();
		blindGUITexturedContainer container = transform.parent != null ? transform.parent.GetComponent(typeof(blindGUITexturedContainer)) as blindGUITexturedContainer : null;
		if (container != null && !(container is blindGUILayer)) p += container.ScreenPoint();
		return p;
	}
}
