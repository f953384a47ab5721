// Stands in for the Unity player: runs the frames and turns typed commands into what a player or the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the game without a real player: Main sets up the host, loads the splash scene and steps
/// frames until a MainMenu exists, 30 wall-clock seconds pass or a quit is requested, then runs one
/// typed command per input line, skipping blank lines and lines starting with "#". Each frame steps
/// the engine and compares the popups now found with the last frame's set to report those shown or
/// closed. A failing command is reported, with the inner exception for a reflected call, and
/// reading goes on. When input ends without a quit request, about three more seconds of frames run
/// before Application.Quit.
/// </summary>
public static class Program
{
	const float MENU_TIMEOUT_SECONDS = 30f;	// wall clock
	const float EOF_RUN_SECONDS = 3f;

	static HashSet<Object> s_popups = new HashSet<Object>();
	static string s_scene = string.Empty;

	public static int Main(string[] args)
	{
		SceneManager.sceneLoaded += (scene, mode) => { s_scene = scene.name; say("scene loaded: " + scene.name); };
		Host.setup();
		Host.start();
		runUntilMenu();

		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			say("> " + line);
			try { execute(line); }
			catch (Exception e) { say("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e)); }
		}
		if (!Engine.quitRequested)
		{
			frames(EOF_RUN_SECONDS);
			Application.Quit();
		}
		say("quit");
		Host.stop();
		return 0;
	}

	static void say(string p_text)
	{
		Console.WriteLine("[player] " + p_text);
	}

	static void runUntilMenu()
	{
		DateTime end = DateTime.UtcNow.AddSeconds(MENU_TIMEOUT_SECONDS);
		while (Object.FindObjectOfType<MainMenu>() == null && DateTime.UtcNow < end && !Engine.quitRequested)
		{
			frame();
		}
		if (Object.FindObjectOfType<MainMenu>() == null)
		{
			say("the main menu did not come up");
			return;
		}
		say("main menu up");
		frames(2f);
	}

	static void frame()
	{
		Engine.step();
		HashSet<Object> shown = new HashSet<Object>();
		foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (!(mb is IPopup) && !(mb is SlidingPopup) && !(mb is ContinuePopup)) continue;
			shown.Add(mb);
			if (!s_popups.Contains(mb)) say("popup shown: " + describe(mb));
		}
		foreach (Object old in s_popups)
		{
			if (!shown.Contains(old) && old != null) say("popup closed: " + old.name);
		}
		s_popups = shown;
	}

	static void frames(float p_seconds)
	{
		int count = Mathf.RoundToInt(p_seconds / Engine.FRAME_TIME);
		for (int i = 0; i < count && !Engine.quitRequested; i++) frame();
	}

	static string describe(MonoBehaviour p_popup)
	{
		string message = string.Empty;
		try { message = p_popup is IPopup popup ? popup.setPopupMessage : string.Empty; } catch (Exception) { }
		return p_popup.name + (string.IsNullOrEmpty(message) ? string.Empty : " \"" + message + "\"");
	}

	static void execute(string p_line)
	{
		string[] words = p_line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? p_line.Substring(p_line.IndexOf(words[1], words[0].Length)) : null;
		switch (words[0])
		{
			case "wait": frames(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "tap": tap(arg); break;
			case "type": type(words[1], arg.Substring(words[1].Length).Trim()); break;
			case "call": call(words.Skip(1).ToArray()); break;
			case "key": Engine.pressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); frame(); break;
			case "touch":
				Engine.setMouseButton(0, true);
				frames(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0.1f);
				Engine.setMouseButton(0, false);
				frame();
				break;
			case "focus": Engine.sendApplicationFocus(bool.Parse(words[1])); frame(); break;
			case "screen": screen(); break;
			case "quit": Application.Quit(); break;
			default: say("commands: wait S | tap NAME | type NAME TEXT | call TYPE.METHOD [ARGS] | key KEYCODE | touch [S] | focus true/false | screen | quit"); break;
		}
	}

	static void tap(string p_name)
	{
		// A finger lands a frame after what it sees appeared, when its Start has wired it.
		frame();
		GameObject target = GameObject.Find(p_name);
		if (target == null) { say("no active object " + p_name); return; }
		Button button = target.GetComponent<Button>();
		Toggle toggle = target.GetComponent<Toggle>();
		if (refused(p_name, target, button != null ? button : toggle)) return;
		// The click is invoked straight on the control, with no raycast, so an object lying over
		// the button does not stop it as it would stop a real tap.
		if (button != null) button.onClick.Invoke();
		else if (toggle != null) toggle.isOn = !toggle.isOn;
		else { say(p_name + " has no Button or Toggle"); return; }
		frame();
	}

	// As the event system, a control is refused while it, or a CanvasGroup on it or a parent, is not
	// interactable; a group that blocks no raycasts locks it too.
	static bool refused(string p_name, GameObject p_target, Selectable p_control)
	{
		bool locked = p_control != null && !p_control.interactable;
		for (Transform t = p_target.transform; t != null; t = t.parent)
			locked |= t.gameObject.GetComponents<CanvasGroup>().Any(g => g.enabled && (!g.interactable || !g.blocksRaycasts));
		if (locked) say(p_name + " is not interactable");
		return locked;
	}

	// Sets the text of an input field and ends the edit, as a keyboard would.
	static void type(string p_name, string p_text)
	{
		frame();
		GameObject target = GameObject.Find(p_name);
		InputField field = target != null ? target.GetComponent<InputField>() : null;
		if (field == null) { say("no active input field " + p_name); return; }
		if (refused(p_name, target, field)) return;
		field.text = p_text;
		field.onEndEdit.Invoke(field.text);
		frame();
	}

	static void call(string[] p_words)
	{
		int dot = p_words[0].LastIndexOf('.');
		string typeName = p_words[0].Substring(0, dot);
		string methodName = p_words[0].Substring(dot + 1);
		string[] args = p_words.Skip(1).ToArray();

		Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => (t.Name == typeName || t.FullName == typeName) && typeof(Component).IsAssignableFrom(t));
		if (type == null) { say("no component type " + typeName); return; }
		Component target = Object.FindObjectsOfType(type).Cast<Component>().FirstOrDefault(c => !(c is Behaviour b) || b.enabled);
		if (target == null) { say("no active " + typeName); return; }
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		if (method == null) { say(typeName + " has no public " + methodName + " taking " + args.Length + " arguments"); return; }

		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			Type p = parameters[i].ParameterType;
			values[i] = p.IsEnum ? Enum.Parse(p, args[i], true) : Convert.ChangeType(args[i], p, CultureInfo.InvariantCulture);
		}
		object result = method.Invoke(target, values);
		if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
		else if (method.ReturnType != typeof(void)) say(typeName + "." + methodName + " = " + result);
		frame();
	}

	static void screen()
	{
		say("screen of " + s_scene);
		foreach (Text text in Object.FindObjectsOfType<Text>())
		{
			if (text.enabled && !string.IsNullOrEmpty(text.text)) Console.WriteLine("  text  " + text.name + ": \"" + text.text + "\"");
		}
		foreach (Image image in Object.FindObjectsOfType<Image>())
		{
			if (image.enabled) Console.WriteLine("  image " + image.name + (image.sprite != null ? ": " + image.sprite.name : string.Empty));
		}
		foreach (Object popup in s_popups)
		{
			if (popup != null) Console.WriteLine("  popup " + describe((MonoBehaviour)popup));
		}
	}
}
