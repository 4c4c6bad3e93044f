/*
 * Extension methods that set or shift one coordinate of a transform's local position and leave the
 * other coordinates as they are.
 */
using UnityEngine;

/// <summary>
/// Moves a transform along one axis of its local position.
/// </summary>
public static class ExtendTransform
{
	public static void SetPositionX(this Transform transform, float x)
	{
		// Vector3 is a struct, so the copy is changed and written back; assigning localPosition.x
		// directly does not compile.
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetPositionY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}

	public static void ChangePositionX(this Transform transform, float x)
	{
		SetPositionX(transform, transform.localPosition.x + x);
	}

	public static void ChangePositionY(this Transform transform, float y)
	{
		SetPositionY(transform, transform.localPosition.y + y);
	}
}
