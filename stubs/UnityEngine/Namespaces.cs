// Stands in for the Unity namespaces the game imports without using their types (UnityEngine.SceneManagement,
// UnityEngine.Assertions, UnityEngine.Networking): one small type each, so that the using directives resolve.
// No SceneManager or Scene is declared: the game's own briteren.framework.scene.SceneManager/Scene would clash (CS0104).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }
}

namespace UnityEngine.Assertions
{
	/// <summary>Placeholder: the game imports the namespace but asserts with Debug.Assert.</summary>
	public static class AssertionsPlaceholder { }
}

namespace UnityEngine.Networking
{
	/// <summary>Placeholder: the game imports the namespace but does not use UnityWebRequest (WWW does the HTTP).</summary>
	public static class NetworkingPlaceholder { }
}
