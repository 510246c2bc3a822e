using System;
using UnityEngine;

/// <summary>
/// Integer tile coordinate used by the pathfinders. A class, so a variable can hold null, and x/y
/// can be changed in place. == and != compare x and y; Equals is left as reference equality, so
/// List.IndexOf does not match equal coordinates (Pathfinding.V2IndexOf does that).
/// </summary>
[Serializable]
public class Vector2I
{
	public int x;

	public int y;

	public Vector2I()
	{
	}

	public Vector2I(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// The tile holding a world position given as (x, z): both parts are floored.
	/// </summary>
	public Vector2I(Vector2 v)
	{
		x = (int)Mathf.Floor(v.x);
		y = (int)Mathf.Floor(v.y);
	}

	public float magnitude
	{
		get { return Mathf.Sqrt((float)(x * x + y * y)); }
	}

	public static Vector2I operator +(Vector2I a, Vector2I b)
	{
		return new Vector2I(a.x + b.x, a.y + b.y);
	}

	public static Vector2I operator -(Vector2I a, Vector2I b)
	{
		return new Vector2I(a.x - b.x, a.y - b.y);
	}

	public static bool operator ==(Vector2I a, Vector2I b)
	{
		if ((object)a == null || (object)b == null)
		{
			return (object)a == (object)b;
		}
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(Vector2I a, Vector2I b)
	{
		return !(a == b);
	}

	public static implicit operator Vector2(Vector2I v)
	{
		return new Vector2((float)v.x, (float)v.y);
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
