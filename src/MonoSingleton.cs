using UnityEngine;

/// <summary>
/// Base of the managers. instance is the one T in the scene, found on first use; where the scene
/// holds none, a new GameObject holding a T is made.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _instance;

	public static T instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a new scene is searched again.
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}
}
