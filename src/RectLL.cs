using UnityEngine;

/// <summary>
/// A screen rectangle kept by its lower-left corner (screen y grows upward), with width and height.
/// </summary>
public class RectLL
{
	public float left;
	public float bottom;
	public float width;
	public float height;

	public RectLL()
	{
	}

	public RectLL(float left, float bottom, float width, float height)
	{
		Set(left, bottom, width, height);
	}

	public float right
	{
		get { return left + width; }
	}

	public float top
	{
		get { return bottom + height; }
	}

	public void Set(float left, float bottom, float width, float height)
	{
		this.left = left;
		this.bottom = bottom;
		this.width = width;
		this.height = height;
	}

	/// <summary>
	/// Edges count as inside.
	/// </summary>
	public bool Contains(Vector2 pos)
	{
		return pos.x >= left && pos.x <= right && pos.y >= bottom && pos.y <= top;
	}

	public float getWidth()
	{
		return width;
	}

	public float getHeight()
	{
		return height;
	}

	public Vector2 getSize()
	{
		return new Vector2(width, height);
	}

	public Vector2 getCenter()
	{
		return new Vector2(left + width * 0.5f, bottom + height * 0.5f);
	}

	public Vector2 getLowerLeft()
	{
		return new Vector2(left, bottom);
	}

	public Vector2 getLowerRight()
	{
		return new Vector2(right, bottom);
	}

	public Vector2 getUpperLeft()
	{
		return new Vector2(left, top);
	}

	public Vector2 getUpperRight()
	{
		return new Vector2(right, top);
	}

	/// <summary>
	/// Grows this rect to cover both itself and other.
	/// </summary>
	public void merge(RectLL other)
	{
		float l = Mathf.Min(left, other.left);
		float b = Mathf.Min(bottom, other.bottom);
		float r = Mathf.Max(right, other.right);
		float t = Mathf.Max(top, other.top);
		Set(l, b, r - l, t - b);
	}

	/// <summary>
	/// Grows the rect by dx in width and dy in height, half on each side, so the centre stays put.
	/// </summary>
	public void expand(float dx, float dy)
	{
		Set(left - dx * 0.5f, bottom - dy * 0.5f, width + dx, height + dy);
	}

	public override string ToString()
	{
		return "(" + left + ", " + bottom + ", " + width + ", " + height + ")";
	}
}
