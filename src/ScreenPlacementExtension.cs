/*
 * Extension methods that move a GameObject or Transform to one of nine screen anchors, offset by a
 * pixel amount, by converting the screen point to world space through a camera. The eight public
 * overloads all forward to DoScreenPlacement, filling in Camera.main when no camera is given and a
 * zero offset when none is given. The depth passed in makes the world point land at the target's
 * current z, so only x and y effectively change.
 */
using UnityEngine;

/// <summary>
/// Three rows of three, in reading order from the top left.
/// </summary>
public enum ScreenPosition
{
    UpperLeft,
    UpperMiddle,
    UpperRight,
    Left,
    Middle,
    Right,
    LowerLeft,
    LowerMiddle,
    LowerRight
}
public static class ScreenPlacementExtension
{
	//GameObjects.
	//Default is Camera.main.
	public static void ScreenPlacement(this GameObject target, ScreenPosition position)
	{
		// GameObject overloads go through target.transform, so they behave the same as the
		// Transform ones.
		target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
	}
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
	}
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
	}
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
	}
	//Transforms.
	//Default is Camera.main.
	public static void ScreenPlacement(this Transform target, ScreenPosition position)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
	}
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
	}
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
	}
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
	}

	static void DoScreenPlacement(this Transform target, 
	                              ScreenPosition position,
	                              Vector2 pixelsFromEdge,
	                              Camera renderingCamera)
	{
		var screenPosition = Vector3.zero;
		// Distance from the camera to the target's plane for a camera facing +z: a camera at z -10
		// and a target at 0 give 10.
		var z = -renderingCamera.transform.position.z + target.position.z;
		// pixelsFromEdge.x moves right from the left column and from the center, and left from the
		// right column; y moves down from the top edge and from the center row, and up from the
		// bottom edge.
		switch(position)
		{
		case ScreenPosition.UpperLeft:
            // Anchors use the full Screen size, not the camera's pixel rect, so a camera with a
            // partial viewport gets points outside it.
            screenPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, z));
			break;
		case ScreenPosition.UpperMiddle:
            // Screen.width / 2 is integer division, so an odd width of 1081 gives 540.
            screenPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, z));
			break;
		case ScreenPosition.UpperRight:
            screenPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x,
                                                                             Screen.height - pixelsFromEdge.y, z));
			break;
		case ScreenPosition.Left:
            screenPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y
                                                                            , z));
			break;
		case ScreenPosition.Middle:
            screenPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x,
                                                                            Screen.height / 2 - pixelsFromEdge.y, z));
			break;
		case ScreenPosition.Right:
            screenPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x,
                                                                            Screen.height / 2 - pixelsFromEdge.y, z));
			break;
		case ScreenPosition.LowerLeft:
            screenPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, z));
			break;
		case ScreenPosition.LowerMiddle:
            screenPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, z));
			break;
		case ScreenPosition.LowerRight:
            screenPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, z));
			break;
		}
		// An unmatched enum value leaves screenPosition at Vector3.zero and moves the target to
		// the world origin.
		target.transform.position = screenPosition;
	}
}
