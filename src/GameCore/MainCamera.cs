using UnityEngine;

namespace GameCore
{
	/// <summary>
	/// The main camera in the scene, which carries the FastBloom effect.
	/// </summary>
	public class MainCamera : MonoBehaviour
	{
		static MainCamera _single = null;

		public static MainCamera GetSingle()
		{
			if (_single == null)
			{
				_single = FindObjectOfType<MainCamera>();
			}
			return _single;
		}

		public Camera mCamera
		{
			get { return gameObject.GetComponent<Camera>(); }
		}
	}
}
