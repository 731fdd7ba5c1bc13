// Stand-in for PlayMaker: only its HutongGames.Utility namespace, which LobbyManager names in a using and nothing else.
namespace HutongGames.Utility
{
	/// <summary>C# has no empty namespaces; this holds the namespace in place.</summary>
	internal static class NamespaceHolder { }
}
