// Stands in for a Unity scene file: the scene's saved objects, read as the prefab Resources/Scenes/<scene name> when there is one.
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneFile : MonoBehaviour
{
	public const string FOLDER = "Scenes/";

	// Comes first among the scene's roots, so their references find the saved objects by name.
	void Awake()
	{
		GameObject saved = Resources.Load<GameObject>(FOLDER + SceneManager.GetActiveScene().name);
		if (saved != null)
		{
			Instantiate(saved).name = saved.name;
		}
	}
}
