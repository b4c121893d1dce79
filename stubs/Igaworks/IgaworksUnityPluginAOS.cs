// Stand-in for IGAWorks' Android Unity plug-in IgaworksUnityPluginAOS (all calls are no-ops).
namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static void InitPlugin() { }

		public static class Common
		{
			public static void startApplication() { }
			public static void startSession() { }
			public static void endSession() { }
		}
	}
}
