using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	// First launch, online: the boot logs in to Gaia, the splash grants the first daily spin from the
	// server's time and opens the menu after the version check; the menu forces the spin before it
	// asks about the tutorial.
	[Fact]
	public void firstLaunchBootsToMenuWithForcedDailySpin()
	{
		string dataDir = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
		World.reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Host.setup();
		Host.start();
		DateTime end = DateTime.UtcNow.AddSeconds(20);
		while (UnityEngine.Object.FindObjectOfType<MainMenu>() == null && DateTime.UtcNow < end) Engine.step();
		Engine.run(2f);

		Assert.True(MainGameManager.getInstance().pluginSettingsLoaded);
		Assert.True(Singleton<PluginManager>.instance.isVersionCheckDone);
		Assert.Equal(SCENE.MAIN_MENU, MainGameManager.getInstance().scene);
		long serverSeconds = long.Parse(MainGameManager.getInstance().getServerTimeStamp()) / 10000;
		Assert.InRange(serverSeconds, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
		Assert.NotEmpty(SaveHandler.instance.appSaveData.firstPlayTimeStamp);
		Assert.Equal(1, SaveHandler.instance.saveData.inventorySpin);
		Assert.True(PopupManager.getInstance().getPopup<RewardPopup>().gameObject.activeSelf);
		Assert.False(PopupManager.getInstance().getPopup<YesNoPopup>().gameObject.activeSelf);
	}
}
