/*
 * Static helpers for vectors in the XY plane, with z ignored. They convert vectors and angles into
 * four- or eight-way direction sectors and back into unit vectors, compute signed angles and
 * perpendiculars, spawn prefabs, and test renderer visibility. Direction lookups chain together:
 * GetBestCardinalDirection goes from an offset to an angle, to a sector, to a unit vector. Several
 * helpers read shared scene state from GlobalData, namely the player, the camera and the explosion
 * prefab, so that state must exist before they are called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using EventsDelegatesAndEnums;

public static class RNRHelper
{
	#region TransformOperations

	#region MaterialInstanceDestructor

	/// <summary>
	/// Returns the existing destructor when there is one, so this call adds at most one component.
	/// </summary>
	public static RNRMaterialInstanceDestructor AddMaterialDestructor(GameObject aObject)
	{
		RNRMaterialInstanceDestructor destructor = aObject.GetComponent<RNRMaterialInstanceDestructor>();
		if (destructor == null)
		{
			destructor = aObject.AddComponent<RNRMaterialInstanceDestructor>();
		}
		return destructor;
	}
	public static void DestroyObject(GameObject aObject)
	{
		// GetComponent yields null when the root has no destructor, so the list can start with a
		// null entry, which the loop skips.
		List<RNRMaterialInstanceDestructor> allDestructors = new List<RNRMaterialInstanceDestructor>()
		{
			aObject.GetComponent<RNRMaterialInstanceDestructor>()
		};
		allDestructors.AddRange(aObject.GetComponentsInChildren<RNRMaterialInstanceDestructor>());
		
		for(int x = 0; x < allDestructors.Count; x++)
		{
			RNRMaterialInstanceDestructor destructor = allDestructors[x];
			if(destructor != null)
			{
				destructor.ActivateDestructor();
			}
		}
		// Destructors are activated before Destroy, which Unity applies at the end of the frame.
		GameObject.Destroy(aObject);
	}
	#endregion
	public static Vector2 GetXYVectorBetweenPoints(Vector3 start, Vector3 end)
	{
		return new Vector2(end.x - start.x, end.y - start.y);
	}
	public static CardinalDirection AngleToCardinalDirection(float aDegrees)
	{
		// Shifting by 45 centres each 90-degree sector on its direction. For example, 100 gives
		// 145 / 90 = 1.61, which truncates to sector 1, and 350 gives 4, which the modulo wraps to
		// sector 0.
		float angle = (aDegrees + 45);
        int direction = (int)(angle / 90) % 4;
		return (CardinalDirection)direction;
	}
	public static ComplexDirection AngleToComplexDirection(float aDegrees)
	{
		// The same scheme uses eight 45-degree sectors: 50 gives 72.5 / 45 = 1.61, so sector 1,
		// and 350 gives 8, which wraps to 0.
		float angle = (aDegrees + 22.5f);
        int direction = (int)(angle / 45)%8;
        return (ComplexDirection)direction;
	}
	public static CardinalDirection Vector2ToCardinalDirection(Vector2 aXYDirection)
	{
		return AngleToCardinalDirection(aXYDirection.Vector2ToAngle());
	}
	public static CardinalDirection Vector3ToCardinalDirection(Vector3 aMoveVector)
	{
		return AngleToCardinalDirection(((Vector2)aMoveVector).Vector2ToAngle());
	}
	public static ComplexDirection Vector3ToComplexDirection(Vector3 aMoveVector)
	{
		return AngleToComplexDirection(((Vector2)aMoveVector).Vector2ToAngle());
	}
	public static ComplexDirection Vector2ToComplexDirection(Vector2 aXYDirection)
	{
		return AngleToComplexDirection(aXYDirection.Vector2ToAngle());
	}
	public static Quaternion GetZRotation(Vector3 aDirection)
	{
		return Quaternion.Euler(0, 0, ((Vector2)aDirection).Vector2ToAngle());
	}
	public static float AngleDifferenceBetweenXYVectors(Vector3 aXYforwardDirection, Vector3 aXYangleToVector)
	{
		// Vector2.Angle is unsigned and at most 180, so this cannot tell left from right;
		// SignedAngleBetweenXYVectors can.
		float angle = Vector2.Angle(aXYforwardDirection, aXYangleToVector);
		if(angle < 0)
		{
			angle += 360.0f;
		}
		return angle;
	}

	/// <summary>
	/// Positive when the angle vector lies counter-clockwise of the forward direction, negative when clockwise.
	/// </summary>
	public static float SignedAngleBetweenXYVectors(Vector3 aXYForwardDirection, Vector3 aXYAngleVector)
	{
		// This is the z component of the 2D cross product: forward (1,0) with vector (0,1) gives
		// 1, so the result is +90. Mathf.Sign returns 1 for zero, so collinear vectors give 0 or
		// 180.
		float cross = aXYForwardDirection.x * aXYAngleVector.y - aXYForwardDirection.y * aXYAngleVector.x;
		return Vector2.Angle(aXYForwardDirection, aXYAngleVector) * Mathf.Sign(cross);
	}
	public static Vector3 CardinalDirectionToXYVector(CardinalDirection aDirection)
	{
		switch(aDirection)
		{
		case CardinalDirection.East:
			return new Vector3(1, 0, 0).normalized;
		case CardinalDirection.North:
			return new Vector3(0, 1, 0).normalized;
		case CardinalDirection.West:
			return new Vector3(-1, 0, 0).normalized;
		case CardinalDirection.South:
			return new Vector3(0, -1, 0).normalized;
		}
		
		return Vector3.zero;
	}
	public static Vector3 ComplexDirectionToXYVector(ComplexDirection aDirection)
	{
		switch(aDirection)
		{
		case ComplexDirection.East:
			return new Vector3(1, 0, 0).normalized;
		case ComplexDirection.NorthEast:
			// Diagonals normalize to about (0.707, 0.707), so every case returns a unit vector and
			// an unmatched value returns zero.
			return new Vector3(1, 1, 0).normalized;
		case ComplexDirection.North:
			return new Vector3(0, 1, 0).normalized;
		case ComplexDirection.NorthWest:
			return new Vector3(-1, 1, 0).normalized;
		case ComplexDirection.West:
			return new Vector3(-1, 0, 0).normalized;
		case ComplexDirection.SouthWest:
			return new Vector3(-1, -1, 0).normalized;
		case ComplexDirection.South:
			return new Vector3(0, -1, 0).normalized;
		case ComplexDirection.SouthEast:
			return new Vector3(1, -1, 0).normalized;
		}
		
		return Vector3.zero;
	}
	public static CardinalDirection GetRelativeCardinalDirection(Vector3 aForwardVector, Vector3 aDirection)
	{
		// The signed angle is folded into 0 to 360 so left and right map to different sectors.
		float angle = RNRHelper.SignedAngleBetweenXYVectors(aForwardVector, aDirection);
		if(angle < 0)
		{
			angle += 360.0f;
		}
		// Forward (1,0) with direction (0,-1) gives -90, which folds to 270, and (270 + 45) / 90
		// is sector 3. Sectors are therefore relative to the forward vector, not to world axes.
		return AngleToCardinalDirection(angle);
	}
	public static Vector3 GetBestCardinalDirection(Vector3 aStart, Vector3 aEnd)
	{
		return CardinalDirectionToXYVector(Vector2ToCardinalDirection(GetXYVectorBetweenPoints(aStart, aEnd)));
	}
	public static Vector3 GetBestComplexDirection(Vector3 aStart, Vector3 aEnd)
	{
		return ComplexDirectionToXYVector(Vector2ToComplexDirection(GetXYVectorBetweenPoints(aStart, aEnd)));
	}
	public static Quaternion FacePlayerRotation(Transform aTransform)
	{
		return GetZRotation(GlobalData.Player.VisualCenter.position - aTransform.position);
	}
	public static Vector3 GetRandomDirection(Vector3 aForward, float aVariance)
	{
		float angle = aForward.Vector2ToAngle();
		// The variance is the full spread, so halving it centres the range: forward 90 with
		// variance 30 picks between 75 and 105.
		aVariance /= 2.0f;
		angle = UnityEngine.Random.Range(angle - aVariance, angle + aVariance);
		
		return UnityHelper.AngleToXYVector(angle);
	}
	public static GameObject SpawnExplosion(Vector3 aPosition, RNRExplosionInfo aExplosionInfo)
	{
		GameObject explosion = (GameObject)GameObject.Instantiate(GlobalData.Instance.ExplosionPrefab, aPosition, Quaternion.identity);
		// SetupExplosion is called by name through SendMessage, so the compiler cannot catch a
		// rename on the prefab's components.
		explosion.SendMessage("SetupExplosion", aExplosionInfo);
		return explosion;
	}
	public static GameObject GetNewInstance(GameObject aPrefab, Vector3 aPosition, Quaternion aRotation)
	{
		return (GameObject)GameObject.Instantiate(aPrefab, aPosition, aRotation);
	}
	
	#endregion
	
	#region line operations

	public static Vector3 GetPerpendicularLine(Vector3 aStart, Vector3 aEnd, Vector3 aOrigin)
	{
		Vector2 direction = aEnd - aStart;
		// The angle passed is negative when the origin lies clockwise of the line, which selects
		// the first branch below.
		return GetPerpendicularLine(aStart, aEnd, RNRHelper.SignedAngleBetweenXYVectors(direction, aOrigin - aStart));
	}
	public static Vector3 GetPerpendicularLine(Vector3 aStart, Vector3 aEnd, float aOriginAngle)
	{
		return GetPerpendicularLine(aEnd - aStart, aOriginAngle);
	}
	public static Vector3 GetPerpendicularLine(Vector3 aDirection, float aOriginAngle)
	{
		if(aOriginAngle < 0)
		{
			// Mapping (x, y) to (y, -x) turns 90 degrees clockwise, toward an origin on that side:
			// segment (0,0)-(1,0) with origin (0,-1) yields (0,-1). The result keeps the segment's
			// length and has z = 0.
			return new Vector3(aDirection.y, -aDirection.x);
		}
		return new Vector3(-aDirection.y, aDirection.x);
	}
	#endregion
	#region effects
		
	public static string[] GetBloodSplatterNames()
	{
		return new string[]
		{
			"FX_BloodSplat_01", "FX_BloodSplat_02", "FX_BloodSplat_03", "FX_BloodSplat_04",
			"FX_BloodSplat_05", "FX_BloodSplat_06", "FX_BloodSplat_07", "FX_BloodSplat_08"
		};
	}
	public static GameObject CreateBullet(GameObject aPrefab, Transform aOrigin)
	{
		return CreateBullet(aPrefab, aOrigin.position, aOrigin.rotation);
	}
	
	public static GameObject CreateBullet(GameObject aPrefab, Vector3 aPosition, Quaternion aRotation)
	{
		return (GameObject)GameObject.Instantiate(aPrefab, aPosition, aRotation);
	}

	#endregion

	#region misc

	public static Rect GetTextDimensions(exSpriteFont aFont)
	{
		if(aFont == null)
		{
			//returns a 0 X 0 dimension rect!
			return new Rect();
		}
		int length = aFont.text.Length;
		float width = 0;
		float height = 0;
		for(int x = 0; x < length; x++)
		{
			// Widths add up as a single line, while heights use their absolute value and keep the
			// tallest; empty text also gives 0 x 0.
			Rect info = aFont.GetCharRect(x);
			width += info.width;
			float currentheight = Math.Abs(info.height);
			if(currentheight > height)
			{
				height = currentheight;
			}
		}
		return new Rect(0,0, width, height);
	}
	public static bool IsObjectVisible(GameObject aObject)
	{
		foreach(Renderer renderer in aObject.GetComponentsInChildren<Renderer>())
		{
			if(renderer.gameObject.layer == 18)
			{
				continue;
			}
			// The method returns on the first renderer whose bounds touch the camera frustum, so
			// an object with no renderers is not visible.
			if(GeometryUtility.TestPlanesAABB(GlobalData.GameCamera.FrustrumPlanes, renderer.bounds))
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
