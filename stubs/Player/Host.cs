// Stands in for what a Unity build holds besides the scripts: the scene list with each scene's root objects, and the Gaia server and native library beside the game.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	public const string SPLASH_SCENE = "SplashScene";
	public const string MAIN_MENU_SCENE = "MainMenuScene";

	static GaiaServer.Server s_server;

	// Starts the Gaia server stand-in once, registers the native Gaia library and the scene table.
	public static void setup()
	{
		if (s_server == null)
		{
			try { s_server = GaiaServer.Server.startDefault(); }
			catch (Exception e) { Console.WriteLine("[host] Gaia server not started: " + e.Message); }
		}
		Engine.registerJavaClass(GaiaService.GAIA_JAVA_CLASS, new com.ixrovan.gaia.GaiaPlugin());

		// The splash scene holds the persistent managers the boot and the menu expect to exist.
		// Each scene's saved objects come first (SceneFile), then its root scripts.
		Engine.registerScene(SPLASH_SCENE, typeof(SceneFile), typeof(SaveHandler), typeof(SessionData), typeof(Globals),
			typeof(LocalizationManager), typeof(AudioManager), typeof(PluginManager), typeof(MissionHandler),
			typeof(MainGameManager), typeof(SplashScreen));
		// The menu's scene file (Resources/Scenes/MainMenuScene) holds MainMenu, its PopupManager and popups.
		Engine.registerScene(MAIN_MENU_SCENE, typeof(SceneFile));
		Type[] runScene = new[] { typeof(SceneFile), typeof(PopupManager), typeof(GameHandler) };
		Engine.registerScene("APScene", runScene);
		Engine.registerScene("TutorialScene", runScene);
	}

	// Loads the first scene, as the player does at launch.
	public static void start()
	{
		SceneManager.LoadScene(SPLASH_SCENE);
	}

	public static void stop()
	{
		if (s_server != null)
		{
			s_server.stop();
			s_server = null;
		}
	}
}
