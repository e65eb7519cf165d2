using UnityEngine;

/// <summary>
/// Size and corner helpers for RectTransform, used by the text and scroll layout scripts.
/// </summary>
public static class RectTransformExtensions
{
	public static void SetLeftBottomPosition(this RectTransform trans, Vector2 newPos)
	{
		trans.localPosition = new Vector3(newPos.x + trans.pivot.x * trans.rect.width, newPos.y + trans.pivot.y * trans.rect.height, trans.localPosition.z);
	}

	public static void SetWidth(this RectTransform trans, float newWidth)
	{
		trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);
	}

	public static void SetHeight(this RectTransform trans, float newHeight)
	{
		trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight);
	}

	public static float GetHeight(this RectTransform trans)
	{
		return trans.rect.height;
	}
}
