// The start: it does the engine's and the editor's part and no more. It builds the game's scene in
// code, then reads commands, one a line, and turns them into frames and mouse and pointer input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public static class Program {

	const float FRAME = 0.02f;

	public static void Main() {
		Run(Console.In);
	}

	public static void Run(TextReader commands) {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var scene = new Scene();
		// The engine shows the scene's first frame before any input.
		Engine.Frame(FRAME);
		string line;
		while ((line = commands.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try {
				Execute(scene, words);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("unknown command: " + line);
			}
		}
	}

	static void Execute(Scene scene, string[] words) {
		switch (words[0]) {
		case "mouse":
			Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
			break;
		case "left":
			Engine.Frame(FRAME, 0);
			break;
		case "right":
			Engine.Frame(FRAME, 1);
			break;
		case "wait":
			for (int i = (int) Math.Round(float.Parse(words[1]) / FRAME); i > 0; i--) {
				Engine.Frame(FRAME);
			}
			break;
		case "enter":
			Point(words[1], button => button.OnPointerEnter(new PointerEventData()));
			break;
		case "leave":
			Point(words[1], button => button.OnPointerExit(new PointerEventData()));
			break;
		case "click":
			Point(words[1], button => button.OnPointerClick(new PointerEventData()));
			break;
		case "invoke":
			// As the inspector's button for a [petal.ExposeMethod] method does.
			var exposed = (from script in Object.FindObjectsOfType<MonoBehaviour>()
			               from method in script.GetType().GetMethods()
			               where method.Name == words[1] && method.IsDefined(typeof(petal.ExposeMethod), false)
			               select (script, method)).ToArray();
			foreach (var (script, method) in exposed) {
				Engine.Run(() => method.Invoke(script, null));
			}
			if (exposed.Length == 0) Console.WriteLine("no exposed method " + words[1]);
			break;
		case "print":
			scene.Print();
			break;
		default:
			throw new FormatException();
		}
	}

	// The N-th action button of the selection panel, counted from 1, as Unity's event system finds it.
	static void Point(string n, Action<PanelButton> pointer) {
		PanelButton[] buttons = Object.FindObjectsOfType<PanelButton>();
		int i = int.Parse(n);
		if (i < 1 || i > buttons.Length) {
			Console.WriteLine("no button " + n);
		} else {
			Engine.Run(() => pointer(buttons[i - 1]));
		}
	}
}
