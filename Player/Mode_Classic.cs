// The Mode_Classic scene as the scene file would hold it.
namespace Player
{
	public static class ClassicScene
	{
		public static void Build()
		{
		}
	}
}
