// Stand-in for the UnityEngine.UI namespace (Unity's UI library cannot be had here): src/ files name the namespace
// in a using directive but use none of its types, so it holds only this internal marker that makes it exist.
namespace UnityEngine.UI
{
	internal static class UINamespace
	{
	}
}
