using UnityEngine;

namespace GameCore
{
	/// <summary>
	/// The live component of type T, else a new GameObject carrying one.
	/// </summary>
	public class MonoSingle<T> where T : MonoBehaviour, new()
	{
		public static T Instance
		{
			get
			{
				T found = Object.FindObjectOfType<T>();
				if (found == null) found = new GameObject(typeof(T).Name).AddComponent<T>();
				return found;
			}
		}
	}
}
