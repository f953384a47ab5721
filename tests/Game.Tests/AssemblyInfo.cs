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
