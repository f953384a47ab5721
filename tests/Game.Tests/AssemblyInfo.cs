// The engine stand-in is one static world, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each Gaia server stand-in the tests start keeps its state in a new file, as on a first launch.
static class ServerState
{
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void fresh()
	{
		System.Environment.SetEnvironmentVariable(GaiaServer.Server.STATE_VAR, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gaia-state-" + System.Guid.NewGuid().ToString("N") + ".json"));
	}
}

// A new launch in the same test process: the engine's world is reset, and the ads and social
// managers, which keep the bridge they found on first use, are pointed at the new world's bridges.
static class World
{
	internal static void reset()
	{
		UnityEngine.Engine.reset();
		const System.Reflection.BindingFlags STATIC = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
		typeof(Tools.SNS.SnsManager).GetField("s_instance", STATIC).SetValue(null, Tools.SNS.SnsBridge.instance);
		System.Reflection.FieldInfo adsBridge = typeof(Tools.Advertisement.AdsManager).GetField("m_adsBridge", STATIC);
		adsBridge.SetValue(null, adsBridge.FieldType.GetProperty("instance").GetValue(null));
	}
}
