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

	// Before the strings are loaded a lookup gives its key back; the custom strings (a streaming
	// asset) know the ids of the current language only.
	[Fact]
	public void stringLookupsBeforeLoadAndByLanguage()
	{
		World.reset();
		LocalizationManager loc = new GameObject("Strings").AddComponent<LocalizationManager>();
		Assert.Equal("menu_play", loc.getStringValue("menu_play"));

		Directory.CreateDirectory(Application.streamingAssetsPath);
		string file = Path.Combine(Application.streamingAssetsPath, "tosecustomstrings.dat");
		File.WriteAllText(file, "<?xml version=\"1.0\"?><strings><lang id=\"en\"><s id=\"hello\">Hello</s></lang><lang id=\"fr\"><s id=\"salut\">Salut</s></lang></strings>");
		try
		{
			CustomsStrings strings = new CustomsStrings();
			strings.initialize(loc, false);
			for (int i = 0; i < 60 && !strings.isLoaded(); i++) Engine.step();
			Assert.True(strings.xmlStringExist("hello"));
			Assert.False(strings.xmlStringExist("salut"));
			Assert.False(strings.xmlStringExist("fr"));
		}
		finally { File.Delete(file); }
	}
}
