// Stand-in for Unity IAP's namespace: the game imports UnityEngine.Purchasing and uses nothing from it.
namespace UnityEngine.Purchasing
{
	// Makes the namespace exist for the game's using directive.
	internal static class Placeholder
	{
	}
}
