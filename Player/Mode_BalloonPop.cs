// The Mode_BalloonPop scene as the scene file would hold it.
namespace Player
{
	public static class BalloonPopScene
	{
		public static void Build()
		{
		}
	}
}
