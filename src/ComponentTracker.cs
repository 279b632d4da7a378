using UnityEngine;

/// <summary>
/// Finds the scene's objects, and their components, by name for the menus and the car.
/// </summary>
public class ComponentTracker : MonoBehaviour {

	private static ComponentTracker instance;
	public static ComponentTracker Instance
	{
		get { return instance; }
	}

	void Awake () {
		if(instance != null)
			GameObject.Destroy(this);
		else
			instance = this;
	}

	public GameObject GetObject(string name)
	{
		return GameObject.Find(name);
	}

	public T GetElement<T>(string name)
	{
		return GetObject(name).GetComponent<T>();
	}
}
