// Stand-in for the namespaces KGFUtils and KGFUtils.Settings of the KGF plug-in (the plug-in cannot be had
// here): some game files name them in using directives but use nothing from them, so they only need to exist.
namespace KGFUtils
{
	/// <summary>Holds the namespace; the game uses nothing from it.</summary>
	internal static class NamespaceHolder
	{
	}
}

namespace KGFUtils.Settings
{
	/// <summary>Holds the namespace; the game uses nothing from it.</summary>
	internal static class NamespaceHolder
	{
	}
}
