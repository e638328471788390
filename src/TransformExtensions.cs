/*
 * Extension helpers on Transform. They send an action to event handler components on a transform
 * or on each of its ancestors, search descendants by name, find the hierarchy root, and change one
 * axis of position, rotation or scale. The single-axis setters rebuild the whole Vector3, because
 * position, eulerAngles and localScale are struct-valued properties whose components cannot be
 * assigned alone. The Add variants read the current axis and pass the sum to the matching setter.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public static class TransformExtensions
{
	public static void DoParentEventSystemHandler<T>(this Transform self, System.Action<T> action)
			where T : IEventSystemHandler
	{
		// Starts at the parent, so handlers on self are skipped; every ancestor up to the root is
		// visited, nearest first.
		var parent = self.transform.parent;

		while(parent != null)
		{
			self.DoEventSystemHandler<T>(parent, action);
			parent = parent.parent;
		}
	}

	/// <summary>
	/// 派生オブジェクトのイベントハンドラを探して実行
	/// </summary>
	public static void DoEventSystemHandler<T>(this Transform self,  Transform target, System.Action<T> action)
		where T : IEventSystemHandler
	{
		// Every component on target that implements T gets the action, in the order GetComponents
		// returns them; with no such component, nothing is called.
		var parent = target.GetComponents<Component>();
		{
			foreach(var component in parent)
			{
				if(component is T)
				{
					action((T)(IEventSystemHandler)component);
				}
			}
		}
	}


	public static Transform FindRecursive(this Transform transform, string name)
	{
		// Depth-first search: Find checks the direct children first, then each child's subtree is
		// searched in child order. A direct child therefore wins over deeper matches, the first
		// match found is returned, and null is returned if nothing matches.
		var found = transform.Find(name);
		if (found == null)
		{
			foreach (Transform t in transform)
			{
				found = t.FindRecursive (name);
				if (found != null)
				{
					return found;
				}
			}
		}

		return found;
	}

	public static Transform GetRoot(this Transform transform)
	{
		var ret = transform;

		while(true)
		{
			// Walks up until a transform has no parent, so a transform at the root returns itself.
			if(ret.parent == null)
			{
				return ret;
			}
			ret = ret.parent;
		}
	}

	#region Position

	public static void SetPositionX(this Transform transform, float x)
	{
		transform.position = new Vector3(x, transform.position.y, transform.position.z); 
	}

	public static void SetPositionY(this Transform transform, float y)
	{
		transform.position = new Vector3(transform.position.x, y, transform.position.z); 
	}

	public static void SetPositionZ(this Transform transform, float z)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, z); 
	}

	/// <summary>
	/// Add variants make relative moves: with position.x at 2, AddPositionX(3) sets x to 5.
	/// </summary>
	public static void AddPositionX(this Transform transform, float x)
	{
		SetPositionX(transform, x + transform.position.x); 
	}

	public static void AddPositionY(this Transform transform, float y)
	{
		SetPositionY(transform, y + transform.position.y); 
	}

	public static void AddPositionZ(this Transform transform, float z)
	{
		SetPositionZ(transform, z + transform.position.z); 
	}

	/// <summary>
	/// Sets x and y together and keeps z; AddLocalPosition offsets both of them the same way.
	/// </summary>
	public static void SetLocalPosition(this Transform transform, float x, float y)
	{
		transform.localPosition = new Vector3(x, y, transform.localPosition.z); 
	}

	public static void SetLocalPositionX(this Transform transform, float x)
	{
		transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z); 
	}

	public static void SetLocalPositionY(this Transform transform, float y)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z); 
	}

	public static void SetLocalPositionZ(this Transform transform, float z)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z); 
	}

	public static void AddLocalPosition(this Transform transform, float x, float y)
	{
		SetLocalPosition(transform, x + transform.localPosition.x, y + transform.localPosition.y); 
	}

	public static void AddLocalPositionX(this Transform transform, float x)
	{
		SetLocalPositionX(transform, x + transform.localPosition.x); 
	}

	public static void AddLocalPositionY(this Transform transform, float y)
	{
		SetLocalPositionY(transform, y + transform.localPosition.y); 
	}

	public static void AddLocalPositionZ(this Transform transform, float z)
	{
		SetLocalPositionZ(transform, z + transform.localPosition.z); 
	}



	#endregion
	#region  Rotation

	public static void SetEulerAngleX(this Transform transform, float x)
	{
		// Angles are read back from the stored rotation in 0..360, so setting x to -30 later reads
		// back as 330.
		transform.eulerAngles = new Vector3(x, transform.eulerAngles.y, transform.eulerAngles.z); 
	}

	public static void SetEulerAngleY(this Transform transform, float y)
	{
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z); 
	}

	public static void SetEulerAngleZ(this Transform transform, float z)
	{
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z); 
	}

	public static void AddEulerAngleX(this Transform transform, float x)
	{
		// Each add reads the current angle back from the rotation, so 350 plus 20 stores 370,
		// which later reads back as 10.
		SetEulerAngleX(transform, transform.eulerAngles.x + x); 
	}

	public static void AddEulerAngleY(this Transform transform, float y)
	{
		SetEulerAngleY(transform, transform.eulerAngles.y + y); 
	}

	public static void AddEulerAngleZ(this Transform transform, float z)
	{
		SetEulerAngleZ(transform, transform.eulerAngles.z + z); 
	}

	/// <summary>
	/// Local angles are relative to the parent's rotation and read back in 0..360 in the same way.
	/// </summary>
	public static void SetLocalEulerAngleX(this Transform transform, float x)
	{
		transform.localEulerAngles = new Vector3(x, transform.localEulerAngles.y, transform.localEulerAngles.z); 
	}

	public static void SetLocalEulerAngleY(this Transform transform, float y)
	{
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z); 
	}

	public static void SetLocalEulerAngleZ(this Transform transform, float z)
	{
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z); 
	}

	public static void AddLocalEulerAngleX(this Transform transform, float x)
	{
		SetLocalEulerAngleX(transform, transform.localEulerAngles.x + x); 
	}

	public static void AddLocalEulerAngleY(this Transform transform, float y)
	{
		SetLocalEulerAngleY(transform, transform.localEulerAngles.y + y); 
	}

	public static void AddLocalEulerAngleZ(this Transform transform, float z)
	{
		SetLocalEulerAngleZ(transform, transform.localEulerAngles.z + z); 
	}



	#endregion
	#region Scale

	public static void SetLocalScaleX(this Transform transform, float x)
	{
		// Only local scale has setters, since Transform's world scale, lossyScale, is read-only.
		transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z); 
	}

	public static void SetLocalScaleY(this Transform transform, float y)
	{
		transform.localScale = new Vector3(transform.localScale.x, y, transform.localScale.z); 
	}

	public static void SetLocalScaleZ(this Transform transform, float z)
	{
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, z); 
	}

	public static void AddLocalScaleX(this Transform transform, float x)
	{
		// Adds rather than multiplies: a scale x of 2 with 0.5 added becomes 2.5.
		SetLocalScaleX(transform, transform.localScale.x + x); 
	}

	public static void AddLocalScaleY(this Transform transform, float y)
	{
		SetLocalScaleY(transform, transform.localScale.y + y); 
	}

	public static void AddLocalScaleZ(this Transform transform, float z)
	{
		SetLocalScaleZ(transform, transform.localScale.z + z); 
	}

	#endregion
}
