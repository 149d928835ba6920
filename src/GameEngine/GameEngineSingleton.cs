/*
 * Lazily resolves a single MonoBehaviour of type T. It first searches the scene, otherwise it
 * creates a persistent GameObject. Initialize forces this lookup early.
 */
using UnityEngine;

public class GameEngineSingleton<T> where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = Object.FindObjectOfType<T>();
			if (instance == null)
			{
				GameObject gameObject = new GameObject(typeof(T).Name);
				// The component is added while its object is inactive, so its Awake runs only
				// after instance is assigned. An Awake that reads Instance therefore does not
				// create a second object.
				gameObject.SetActive(false);
				instance = gameObject.AddComponent<T>();
				Object.DontDestroyOnLoad(gameObject);
				gameObject.SetActive(true);
			}
			return instance;
		}
	}

	public static void Initialize()
	{
		T unused = Instance;
	}
}
