// Stand-in for the SimpleJSON parser's namespace: the game imports SimpleJSON and uses nothing from it.
namespace SimpleJSON
{
	// Makes the namespace exist for the game's using directive.
	internal static class Placeholder
	{
	}
}
