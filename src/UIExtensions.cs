/*
 * Extension methods that show, hide or query the active state of objects given as a Transform,
 * GameObject, MonoBehaviour or UIRect, plus one that forces a UIGrid to lay out again. Each wraps
 * its NGUITools or grid call in a try/catch that hands any exception, such as one from a null
 * target, to XTDDebug.LogException instead of throwing, and the getters then return false.
 */
using System;

using UnityEngine;

public static class UIExtensions
{
	public static void SetActive(this Transform anObject, bool isActive)
	{
		try
		{
			NGUITools.SetActive(anObject.gameObject, isActive);
		}
		catch(Exception ex)
		{
			XTDDebug.LogException(ex);
		}
	}

	/// <summary>
	/// False means either inactive or that the check threw; callers cannot tell the two apart.
	/// </summary>
	public static bool GetActive(this Transform anObject)
	{
		try
		{
			return NGUITools.GetActive(anObject.gameObject);
		}
		catch (Exception ex)
		{
			XTDDebug.LogException(ex);
		}

		return false;
	}

	public static void SetActive(this GameObject anObject, bool isActive)
	{
		try
		{
			NGUITools.SetActive(anObject, isActive);
		}
		catch(Exception ex)
		{
			XTDDebug.LogException(ex);
		}
	}
	
	public static bool GetActive(this GameObject anObject)
	{
		try
		{
			return NGUITools.GetActive(anObject);
		}
		catch (Exception ex)
		{
			XTDDebug.LogException(ex);
		}

		return false;
	}

	public static void SetActive(this MonoBehaviour anObject, bool isActive)
	{
		try
		{
			NGUITools.SetActive(anObject.gameObject, isActive);
		}
		catch(Exception ex)
		{
			XTDDebug.LogException(ex);
		}
	}
	
	public static bool GetActive(this MonoBehaviour anObject)
	{
		try
		{
			return NGUITools.GetActive(anObject.gameObject);
		}
		catch (Exception ex)
		{
			XTDDebug.LogException(ex);
		}

		return false;
	}

	public static void SetActive(this UIRect aRect, bool isActive)
	{
		try
		{
			// Goes through UIRect's cachedGameObject rather than gameObject.
			NGUITools.SetActive(aRect.cachedGameObject, isActive);
		}
		catch(Exception ex)
		{
			XTDDebug.LogException(ex);
		}
	}
	
	public static bool GetActive(this UIRect aRect)
	{
		try
		{
			return NGUITools.GetActive(aRect.cachedGameObject);
		}
		catch (Exception ex)
		{
			XTDDebug.LogException(ex);
		}
		
		return false;
	}

	public static void Refresh(this UIGrid aGrid)
	{
		try
		{
			// Sets the grid's flag and also lays out at once, so the new positions are in place
			// before this call returns.
			aGrid.repositionNow = true;
			aGrid.Reposition();
		}
		catch(Exception ex)
		{
			XTDDebug.LogException(ex);
		}
	}
}
