/*
 * Gives each MonoBehaviour type T one static instance, found by FindObjectOfType on first access
 * and then cached. checkInstance destroys the GameObject of any other copy, and releaseInstance
 * clears the cache.
 */
using UnityEngine;

namespace Cymemex.Framework
{
	/// <summary>
	/// シングルトンMonoBehaviour.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = (T)FindObjectOfType(typeof(T));

					// On a miss an error is logged and null is returned, and the next access
					// searches again.
					if (instance == null)
					{
						Debug.logger.LogError(typeof(T).FullName, typeof(T) + " is nothing");
					}
				}
				return instance;
			}
		}

		public static T I
		{
			get
			{
				return Instance;
			}
		}


		protected bool checkInstance()
		{
			if (this != Instance)
			{
				Destroy(this.gameObject);
				return false;
			}

			return true;
		}


		protected void releaseInstance()
		{
			instance = null;
		}



		private static T instance;
	}
}
