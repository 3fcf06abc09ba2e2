// The Menu scene as the scene file would hold it.
namespace Player
{
	public static class MenuScene
	{
		public static void Build()
		{
		}
	}
}
