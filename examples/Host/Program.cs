// Does Unity's part: builds the menu and two levels from the scripts, wired as the editor would,
// then takes each line of standard input as a frame of user input and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main()
	{
		// The invariant culture makes float.Parse read "1.5" and the F2 formats print a dot,
		// whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start();
		Console.WriteLine(Screen());
		// Quitted is checked before each read, so once a line makes the game quit, no further
		// input is read or answered; end of input also ends the loop.
		for (string line; !Application.Quitted && (line = Console.ReadLine()) != null;)
			Console.WriteLine(Frame(line));
	}

	public static void Start()
	{
		// Scenes is static, so without this Clear a second Start, as each test's constructor runs,
		// would append three more scenes.
		Application.Scenes.Clear();
		// Scene indexes follow this order: 0 is the menu, and 1 and 2 build Level(1) and Level(2),
		// which is what LoadLevel and loadedLevel count in.
		Application.Scenes.AddRange(new Action[] { Menu, () => Level(1), () => Level(2) });
		Application.LoadLevel(0);
		Engine.Step(1 / 60f);
	}

	public static string Frame(string line)
	{
		// The appended empty word lets one-word commands read w[1] as "" instead of throwing:
		// "stick 900 150" splits to stick, 900, 150, "" (length 4, a drag), while a bare "stick"
		// has length 2 and releases.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
		int frames = 1;
		switch (w[0])
		{
			case "click":
				// Takes the first object, in creation order, that is active and whose Button
				// object has the given name or whose LevelButton label matches, so "click Pause"
				// and "click 1" both work.
				var button = Engine.Objects.Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b && b.gameObject.activeSelf
					&& (b.gameObject.name == w[1] || b.GetComponent<LevelButton>()?.text.text == w[1]));
				// These early returns skip the frame step and the key clearing below, so a failed
				// command lets no time pass.
				if (!button || !button.interactable)
					return "no button to click: " + w[1];
				button.onClick.Invoke();
				break;
			case "mouse": Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0); break;
			case "down": Input.Mouse[0] = true; break;
			case "up": Input.Mouse[0] = false; break;
			case "stick":
				var stick = Object.FindObjectOfType<SensitiveJoystick>();
				if (!stick)
					return "no joystick here";
				if (w.Length > 3)
					stick.OnDrag(new PointerEventData(null) { position = new Vector2(float.Parse(w[1]), float.Parse(w[2])) });
				else
					stick.OnPointerUp(null);
				break;
			case "key": Input.Keys.Add(Enum.Parse<KeyCode>(w[1])); break;
			case "hold": Input.Buttons.Add(w[1]); break;
			case "free": Input.Buttons.Remove(w[1]); break;
			case "wait": frames = int.Parse(w[1]); break;
			default: return "unknown command: " + line;
		}
		for (int i = 0; i < frames; i++)
			Engine.Step(1 / 60f);
		// Clearing here makes a key command a press for its own step only; mouse buttons and held
		// buttons stay until "up" or "free".
		Input.Keys.Clear();
		return Screen();
	}

	static string Screen()
	{
		var saved = " LastLevel " + PlayerPrefs.GetInt("LastLevel");
		// Scene 0 is the menu: each active LevelButton is listed by label, with open or locked
		// taken from its Button's interactable flag, e.g. " [1 open] [2 locked]".
		if (Application.loadedLevel == 0)
			return "menu:" + string.Concat(Engine.Objects.Where(g => g.activeSelf).Select(g => g.GetComponent<LevelButton>()).Where(b => b)
				.Select(b => $" [{b.text.text} {(b.GetComponent<Button>().interactable ? "open" : "locked")}]")) + saved;
		var player = Object.FindObjectOfType<PersonalController>();
		var game = Object.FindObjectOfType<GameController>();
		Vector3 p = player.transform.position, facing = player.transform.rotation * new Vector3(0, 0, 1);
		return $"level {Application.loadedLevel}: player {p.x:F2} {p.y:F2} {p.z:F2} facing {facing.x:F2} {facing.z:F2} key1 {player.hasKey(1)}"
			+ $" door {Object.FindObjectOfType<Door>().transform.localPosition.y:F2} keyIndicator {game.keyIndicator.activeSelf}"
			+ $" win {game.win.activeSelf} timeScale {Time.timeScale}" + saved;
	}

	static void Menu()
	{
		Make<Canvas>("Canvas");
		Make<EventSystem>("EventSystem");
		// The template is hidden, so the screen and the click command, which look only at active
		// objects, skip it.
		var template = Ui<LevelButton>("LevelButton", null, 0, 0, 80, 80);
		template.text = Make<Text>("Label", template);
		template.locker = Make<Image>("Locker", template);
		template.gameObject.SetActive(false);
		Ui<LevelButtonList>("Levels", null, 0, 0, 0, 0).levelButtonTemplate = template.gameObject;
	}

	static void Level(int level)
	{
		var canvas = Make<Canvas>("Canvas");
		canvas.worldCamera = Make<Camera>("Camera", null, 0, 0, 0, typeof(SelfScreen));
		Make<EventSystem>("EventSystem");
		Make<PersonalController>("Player", null, 0, 0, 0, typeof(CharacterController)).RotationScaler = 2;
		var game = Make<GameController>("GameController", null, 0, 0, 0, typeof(LevelController));
		var levelController = game.GetComponent<LevelController>();
		levelController.gameController = game;

		// Along z the level runs key at 3, door opener at 5.5, door at 6 and goal at 12, so
		// walking forward from the origin meets them in that order.
		var key = Make<Key>("Key", null, 0, 0, 3, typeof(TriggerEnter));
		(key._tag, key.grabber) = (1, key.GetComponent<TriggerEnter>());
		key.grabber.Subscribe(_ => levelController.EnableKey());
		var gem = Make<MovmentModifier>("Gem", key, 0, 0, 3);
		(gem.bobbingValue, gem.rotation, gem.speed) = (0.2f, 45, 2);
		var frame = Make<Transform>("DoorFrame", null, 0, 0, 6);
		var door = Make<Door>("Door", frame, 0, 0, 6);
		(door._tag, door.opener) = (1, Make<TriggerEnter>("Opener", frame, 0, 0, 5.5f));
		Make<TriggerEnter>("Goal", null, 0, 0, 12).Subscribe(_ => levelController.Win());

		var input = Make<RectTransform>("Input", canvas);
		game.input = input.gameObject;
		var dpad = Make<Dpad>("Dpad", input, 100, 100, 0, typeof(DpadInputHelper));
		// Each arm is 50 by 50 and 50 pixels from the pad's centre (100, 100): up at (100, 150),
		// down (100, 50), left (50, 100), right (150, 100); "mouse 100 150" lies inside the up
		// arm, Vertical +1.
		dpad.DpadAxis = new[] { (0, 50, "Vertical", 1), (0, -50, "Vertical", -1), (-50, 0, "Horizontal", -1), (50, 0, "Horizontal", 1) }.Select(a =>
		{
			var axis = Ui<DpadAxis>("DpadAxis", dpad, 100 + a.Item1, 100 + a.Item2, 50, 50);
			(axis.AxisName, axis.AxisMultiplier) = (a.Item3, a.Item4);
			return axis;
		}).ToArray();
		// The touchpad covers 400 by 400 around (600, 300); its horizontal delta goes to the axis
		// named Pitch and its vertical one to Yaw.
		var touchpad = Ui<Touchpad>("Touchpad", input, 600, 300, 400, 400, typeof(TouchpadInputHelper));
		(touchpad.HorizontalAxisName, touchpad.VerticalAxisName) = ("Pitch", "Yaw");
		Make<SensitiveJoystick>("Joystick", input, 900, 100);
		(game.keyIndicator = Make<Image>("KeyIndicator", canvas).gameObject).SetActive(false);
		(game.win = Make<Image>("WinPanel", canvas).gameObject).SetActive(false);
		foreach (var (name, call) in new (string, UnityAction)[] { ("Pause", game.Pause), ("UnPause", game.UnPause), ("Quit", game.Quit),
			("GoMenu", game.GoMenu), ("GoNextLevel", game.GoNextLevel), ("GoLevel", () => game.GoLevel(level)) })
			Make<Button>(name, canvas).onClick.AddListener(call);
	}

	static T Make<T>(string name, Component parent = null, float x = 0, float y = 0, float z = 0, params Type[] types) where T : Component
	{
		var made = new GameObject(name, types.Prepend(typeof(T)).ToArray());
		// SetParent keeps the world position and the next line then sets it, so x, y, z are world
		// coordinates under any parent: the door made at z 6 under the frame at z 6 ends with
		// local z 0.
		made.transform.SetParent(parent?.transform);
		made.transform.position = new Vector3(x, y, z);
		return made.GetComponent<T>();
	}

	static T Ui<T>(string name, Component parent, float x, float y, float width, float height, params Type[] types) where T : Component
	{
		var element = Make<T>(name, parent, x, y, 0, types.Append(typeof(RectTransform)).ToArray());
		((RectTransform)element.transform).sizeDelta = new Vector2(width, height);
		return element;
	}
}
