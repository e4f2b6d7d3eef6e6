/*
 * Evaluates quadratic and cubic Bezier curves whose start, end and control points are public
 * serializable fields. Interp returns the point at parameter t, and Velocity returns the
 * unnormalized derivative at the same t. GizmoDraw uses both to draw the red control legs, a white
 * 20-segment polyline and a blue tangent line at t.
 */
using UnityEngine;

[System.Serializable]
public class QuadBez
{
	public Vector3 st, en, ctrl;

	public QuadBez(Vector3 st, Vector3 en, Vector3 ctrl)
	{
		this.st = st;
		this.en = en;
		this.ctrl = ctrl;
	}

	//Equation : P = (1-t)^2 * A + 2(1-t) * t * C + t^2 * B

	public Vector3 Interp(float t)
	{
		// At t = 0.5 the weights are 0.25, 0.5 and 0.25; t = 0 gives st and t = 1 gives en.
		float u = 1 - t;
		return u*u*st + 2*u*t*ctrl + t*t*en;
	}

	//velocity may or may not be normalized, dependong on usage

	public Vector3 Velocity(float t)
	{
		return (2 * st - 4 * ctrl + 2 * en) * t + 2 * ctrl - 2 * st;
	}

	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(st,ctrl);
		Gizmos.DrawLine(ctrl,en);

		Gizmos.color = Color.white;
		Vector3 prev = st;
		for(int i= 1;i<=20;i++)
		{
			float param = i/20.0f;
			Vector3 pt = Interp(param);
			Gizmos.DrawLine(pt,prev);
			prev = pt;
		}

		Gizmos.color = Color.blue;
		Vector3 tang = Interp(t);
		Gizmos.DrawLine(tang,tang+Velocity(t));
	}
}

[System.Serializable]
public class CubicBez
{
	public Vector3 st, en, ctrl1,ctrl2;

	public CubicBez(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2)
	{
		this.st = st;
		this.en = en;
		this.ctrl1 = ctrl1;
		this.ctrl2 = ctrl2;
	}

	public Vector3 Interp(float t)
	{
		float u = 1 - t;
		return u * u * u * st + 3 * u * u * t * ctrl1 + 3 * u * t * t * ctrl2 + t*t*t * en;
	}
	
	//velocity may or may not be normalized, dependong on usage
	
	public Vector3 Velocity(float t)
	{
		// This is Interp's derivative expanded; at t = 0 it reduces to 3 * (ctrl1 - st), so the
		// curve leaves st heading toward ctrl1.
		return (-3 * st + 9 * ctrl1 - 9 * ctrl2 + 3 * en) * t*t + (6 * st - 12 * ctrl1 + 6 * ctrl2 ) * t - 3 * st + 3 * ctrl1;
	}
	
	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(st,ctrl1);
		Gizmos.DrawLine(ctrl2,en);
		
		Gizmos.color = Color.white;
		Vector3 prev = st;
		for(int i= 1;i<=20;i++)
		{
			float param = i/20.0f;
			Vector3 pt = Interp(param);
			Gizmos.DrawLine(pt,prev);
			prev = pt;
		}
		
		Gizmos.color = Color.blue;
		Vector3 tang = Interp(t);
		Gizmos.DrawLine(tang,tang+Velocity(t));
	}
}
