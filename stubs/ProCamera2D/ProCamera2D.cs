// Stand-in for ProCamera2D's namespace: the game imports Com.LuisPedroFonseca.ProCamera2D and uses nothing from it.
namespace Com.LuisPedroFonseca.ProCamera2D
{
	// Makes the namespace exist for the game's using directive.
	internal static class Placeholder
	{
	}
}
