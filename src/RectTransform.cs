/*
 * Maps points and rectangles between rectangle A and rectangle B. A point is reduced to per-axis
 * values with Geometry.GetLerp over the source rectangle's x and y ranges. Geometry.DoLerp then
 * applies those values over the target rectangle's ranges.
 */
using UnityEngine;

public class RectTransform
{
	public RectTransform(Rect rcA, Rect rcB)
	{
		_rcA = rcA;
		_rcB = rcB;
	}

	Vector2 GetLerp(Rect r, Vector2 ptInRect)
	{
		float xLerp = Geometry.GetLerp(r.xMin, r.xMax, ptInRect.x);
		float yLerp = Geometry.GetLerp(r.yMin, r.yMax, ptInRect.y);
		return new Vector2(xLerp, yLerp);
	}

	Vector2 GetPoint(Rect r, Vector2 ptLerp)
	{
		float xPoint = Geometry.DoLerp(r.xMin, r.xMax, ptLerp.x);
		float yPoint = Geometry.DoLerp(r.yMin, r.yMax, ptLerp.y);
		return new Vector2(xPoint, yPoint);
	}
	
	public Vector2 MapAtoB(Vector2 pA)
	{
		Vector2 ptAInRcB = GetLerp(_rcA, pA);
		return GetPoint(_rcB, ptAInRcB);
	}
	
	public Vector2 MapBtoA(Vector2 pB)
	{
		Vector2 ptBInRcA = GetLerp(_rcB, pB);
		return GetPoint(_rcA, ptBInRcA);
	}
	
	public Rect MapAtoB(Rect rA)
	{
		Vector2 mA = MapAtoB(new Vector2(rA.xMin, rA.yMin));
		Vector2 mB = MapAtoB(new Vector2(rA.xMax, rA.yMax));
		
		// The size is the difference between the mapped min and max corners rather than a
		// separately mapped width and height.
		Vector2 mD = mB - mA;
		
		return new Rect(mA.x, mA.y, mD.x, mD.y);
	}
	
	public Rect MapBtoA(Rect rB)
	{
		Vector2 mA = MapBtoA(new Vector2(rB.xMin, rB.yMin));
		Vector2 mB = MapBtoA(new Vector2(rB.xMax, rB.yMax));
		
		Vector2 mD = mB - mA;
		
		return new Rect(mA.x, mA.y, mD.x, mD.y);
	}
	
	private Rect _rcA;
	private Rect _rcB;
}
