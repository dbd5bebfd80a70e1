// The engine's part: typed commands become taps, keys, joystick and button events, contacts and frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Whether a stick move is held. Each "stick X Y" sets it and a bare "stick" clears it, so
/// On_JoystickMoveStart goes out only on the first move of a hold. Being static, it carries over a
/// scene change.
/// </summary>
public static class Commands
{
	/// <summary>Where the commands print; the game's own log goes through Host.Log.</summary>
	public static Action<string> Out = Console.WriteLine;

	static bool stickHeld;

	/// <summary>
	/// Printed by the default case for any unknown first word, and by Program before the first
	/// command. Its words match the case labels in Do.
	/// </summary>
	public const string Help = "commands: tap NAME | key NAME | stick X Y | stick | button NAME | hit NAME [BY] | leave NAME [BY] | wait SECONDS | show | quit";

	/// <summary>Carries out one command line; false on quit.</summary>
	public static bool Do(string line)
	{
		// Splitting on spaces with RemoveEmptyEntries lets repeated spaces pass: "stick  1   0"
		// gives stick, 1 and 0. A blank or all-space line yields no words and is skipped without
		// ending the loop.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		// Taken before the command runs, so the check at the end can report a scene load that the
		// command caused.
		string level = Application.loadedLevelName;
		// Null when the command stands alone; Active then reports the name as missing.
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0]) {
		case "tap":
			GameObject target = Active(arg);
			if (target != null) {
				try {
					// DontRequireReceiver lets a tap on an object that has no OnClick pass
					// silently.
					target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				} catch (Exception e) {
					// As the engine does with a script's exception: logged, and the game goes on.
					Host.Errors.Add(e);
					Out("exception in OnClick of " + arg + ": " + e.GetType().Name);
				}
				// Runs whether or not OnClick threw, but not when no object was found.
				Host.Frame();
			}
			break;
		case "key":
			KeyCode key;
			// Case is ignored, so "space" and "Space" give the same KeyCode. A missing name fails
			// the parse and prints "no key ".
			if (!Enum.TryParse(arg, true, out key)) {
				Out("no key " + arg);
				return true;
			}
			Host.PressKey(key);
			Host.Frame();
			break;
		case "stick":
			Stick(words);
			break;
		case "button":
			ToGame("On_ButtonDown", arg);
			break;
		case "hit":
		case "leave":
			// Without a third word, the contact is made by the object named Player.
			Contact(words[0] == "hit", arg, words.Length > 2 ? words[2] : "Player");
			break;
		case "wait":
			// The invariant culture parses "0.5" with a dot under any system locale.
			Host.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "show":
			Show();
			break;
		case "quit":
			return false;
		default:
			Out(Help);
			break;
		}
		if (Application.loadedLevelName != level)
			Out("-> " + Application.loadedLevelName);
		return true;
	}

	/// <summary>The active object of that name, or the copy made of a prefab of that name.</summary>
	static GameObject Active(string name)
	{
		// The conditional binds last, so a null name skips both lookups. Otherwise the exact name
		// is tried first, then the name with "(Clone)", the suffix an instantiated prefab gets, so
		// "tap Window" reaches "Window(Clone)". GameObject.Find sees active objects only.
		GameObject go = name == null ? null : GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
		if (go == null)
			Out("no active object " + name);
		return go;
	}

	static void ToGame(string message, object value)
	{
		// Unity's bool conversion is false for a missing or destroyed controller, and only play
		// scenes build a GameController.
		if (!GameController.SharedController()) {
			Out("not in a play scene");
			return;
		}
		GameController.SharedController().gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		Host.Frame();
	}

	static void Stick(string[] words)
	{
		// Fewer than two numbers, as in "stick" or "stick 1", ends the hold with an empty
		// MovingJoystick.
		if (words.Length < 3) {
			stickHeld = false;
			ToGame("On_JoystickMoveEnd", new MovingJoystick());
			return;
		}
		float x = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
		float y = float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture);
		// For "stick 1 0.5" the axis is (1, 0.5) and the value is (90, 5).
		MovingJoystick move = new MovingJoystick { joystickAxis = new Vector2(x, y), joystickValue = new Vector2(x * 90, y * 10) };
		if (!stickHeld)
			ToGame("On_JoystickMoveStart", move);
		stickHeld = true;
		ToGame("On_JoystickMove", move);
	}

	/// <summary>
	/// BY moves onto NAME (above it; onto the ground it only lands) and both get the contact message: a
	/// trigger's where either is a trigger.
	/// </summary>
	static void Contact(bool enter, string name, string by)
	{
		GameObject a = Active(name), b = Active(by);
		if (a == null || b == null)
			return;
		// Only x and z are copied, so BY keeps its height. With NAME at (50, 0.5, 80) and BY at
		// (255, 0.53, 255), BY ends at (50, 0.53, 80). On "leave" nothing moves.
		if (enter && !a.CompareTag("TerrainTag"))
			b.transform.position = new Vector3(a.transform.position.x, b.transform.position.y, a.transform.position.z);
		// A trigger collider on either side makes both objects receive trigger messages carrying
		// the other's collider. Otherwise each gets a new Collision built from the other object.
		bool trigger = (a.collider && a.collider.isTrigger) || (b.collider && b.collider.isTrigger);
		string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
		a.SendMessage(message, trigger ? (object)b.collider : new Collision(b), SendMessageOptions.DontRequireReceiver);
		// b is tested again through Unity's bool conversion, which is false once the object is
		// destroyed, as a's handlers may do.
		if (b)
			b.SendMessage(message, trigger ? (object)a.collider : new Collision(a), SendMessageOptions.DontRequireReceiver);
		Host.Frame();
	}

	static void Show()
	{
		Out("scene: " + Application.loadedLevelName + (Time.timeScale == 0 ? " (paused)" : string.Empty));
		List<string> labels = new List<string>();
		// Labels with empty text are left out, and newlines are written as \n so each report stays
		// on one line.
		foreach (UILabel label in Object.FindObjectsOfType(typeof(UILabel)))
			if (label.text.Length > 0)
				labels.Add(label.name + "=\"" + label.text.Replace("\n", "\\n") + "\"");
		Out("labels: " + string.Join(" ", labels));
		GameObject energy = GameObject.Find("EnergyGroup");
		if (energy != null)
			Out("energy bars: " + energy.GetComponentsInChildren<UISprite>().Length);
		GameObject window = GameObject.FindWithTag("Window");
		if (window != null)
			Out("window: " + window.name + " \"" + window.GetComponent<Window>().messageLabel.text.Replace("\n", "\\n") + "\"");
		// Find sees active objects only, so a panel built inactive is listed only after it is
		// shown.
		foreach (string name in new[] { "GameOverBox", "PausePanel", "MissionStartWindow", "MissionEndWindow", "ProPopup" })
			if (GameObject.Find(name) != null)
				Out("open: " + name);
		GoatController goat = GoatController.SharedController();
		if (goat)
			Out("player: " + goat.State + (goat.hasDied ? " (dead)" : string.Empty) + " at " + goat.transform.position + " velocity " + goat.rigidbody.velocity);
	}
}
