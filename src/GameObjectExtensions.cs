/*
 * Helpers for creating, cloning and parenting GameObjects. Both InstantiateAsChild overloads clone
 * the original and attach it through AddChild.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static void DeleteAllChildren(this GameObject obj)
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
        // and every child is reached.
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            GameObject.Destroy(obj.transform.GetChild(i).gameObject);
        }
    }

	public static GameObject AddNewGameObject(this GameObject parent, string name)
	{
		// Assigning transform.parent keeps the new object's world position, which starts at the
		// origin, and then localScale is forced to one.
		var aNew = new GameObject
		{
			name = name,
			transform =
			{
				parent = parent.transform,
				localScale = Vector3.one,
			}
		};

		return aNew;
	}


	public static T InstantiateAsChild<T>(this GameObject parent, T original) where T : MonoBehaviour
	{
		var aObj = MonoBehaviour.Instantiate(original);
		parent.AddChild(aObj.gameObject);

		return aObj;
	}

	public static GameObject InstantiateAsChild(this GameObject parent, GameObject original)
	{
		var aObj = MonoBehaviour.Instantiate(original);
		parent.AddChild(aObj.gameObject);

		return aObj;
	}

	public static GameObject Instantiate(this GameObject original)
	{
		var aObj = MonoBehaviour.Instantiate(original);


		return aObj;
	}


	public static void AddChild(this GameObject parent, GameObject child)
    {
		Vector3 getLocalPosition = child.transform.localPosition;
		Vector3 getLocalScale = child.transform.localScale;
		Quaternion getLocalRotation = child.transform.localRotation;
		
		// SetParent keeps world values by changing local ones, and restoring the saved values
		// afterwards leaves the child's local position, rotation and scale as they were.
		child.transform.SetParent(parent.transform);

		Transform transform = child.gameObject.transform;
		transform.localPosition = getLocalPosition;
		transform.localRotation = getLocalRotation;
		transform.localScale    = getLocalScale;
    }
}
