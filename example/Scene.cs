using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The game's scene, built in code with the values a Unity scene would hold, and printed for the
/// reader. The screen is 800 x 600 pixels, 60 to a world unit, with world (0, 0) at pixel (400, 300).
/// </summary>
public class Scene {

	readonly GameController gc;
	readonly SelectionView view;
	readonly SelectionPanel panel;

	public Scene() {
		Engine.Reset();
		var camera = Add<Camera>("Main Camera");
		camera.gameObject.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);

		gc = Add<GameController>("GameController");
		gc.gameObject.tag = "GameController";
		gc.gameObject.AddComponent<AudioSource>();
		gc.audioController = gc.gameObject.AddComponent<AudioController>();
		gc.resources = new ResourceData { wood = 5 };
		gc.gemlist = new[] { Place("Gem", -5f, -2.5f), Place("Gem", 5f, 3f) };
		gc.firstActionHint = Place("Hint", 0f, 4f);
		Add<HeroController>("Hero").gameObject.tag = "Player";

		var selection = Add<SelectionController>("SelectionController");
		gc.selectionController = selection;
		view = selection.view = Add<SelectionView>("SelectionView");
		view.topLeft = Place("TopLeft");
		view.topRight = Place("TopRight");
		view.bottomLeft = Place("BottomLeft");
		view.bottomRight = Place("BottomRight");

		panel = selection.panel = Add<SelectionPanel>("SelectionPanel");
		panel.gameObject.AddComponent<RectTransform>().rect = new Rect(0f, 0f, 800f, 90f);
		Transform strip = panel.transform;
		panel.title = Add<Text>("Title", parent: strip);
		panel.status = Add<Text>("Status", parent: strip);
		var tooltip = panel.tooltipPanel = Add<TooltipPanel>("TooltipPanel", parent: strip);
		tooltip.gameObject.AddComponent<Image>();
		tooltip.title = Add<Text>("TooltipTitle", parent: tooltip.transform);
		tooltip.description = Add<Text>("TooltipDescription", parent: tooltip.transform);
		tooltip.cost = Add<Text>("TooltipCost", parent: tooltip.transform);
		tooltip.goodColor = new Color(0.6f, 1f, 0.6f);
		tooltip.badColor = new Color(1f, 0.6f, 0.6f);
		tooltip.gameObject.SetActive(false);
		panel.buttonContainer = Place("Buttons", parent: strip);
		var button = Prefab<PanelButton>("PanelButton");
		button.gameObject.AddComponent<RectTransform>().rect = new Rect(0f, 0f, 50f, 50f);
		panel.panelButtonPrefab = button.gameObject;
		panel.buildStatus = Add<BuildStatus>("BuildStatus", parent: strip);
		panel.buildStatus.text = panel.buildStatus.gameObject.AddComponent<Text>();

		var site = Prefab<BuildSite>("Build Site");
		site.gameObject.AddComponent<WorkTarget>();
		site.gameObject.AddComponent<Selectable>().buildActions = new BuildAction[0];
		site.gameObject.AddComponent<BoxCollider2D>();
		selection.buildSitePrefab = site;

		Add<WorkerResourceController>("WorkerResourceController");
		var storehouse = Add<Building>("Storehouse", 1.5f, 0f);
		storehouse.dropOff = true;
		storehouse.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);

		var farm = Prefab<Building>("Farm");
		farm.operational = false;
		var field = farm.gameObject.AddComponent<WorkTarget>();
		field.resourceRates = new ResourceData { food = 2 };
		field.workType = WorkTarget.WorkType.SWEEP;
		field.singleWorkspace = true;
		field.workSound = new AudioClip();
		var obelisk = Prefab<Building>("Obelisk");
		obelisk.operational = false;
		obelisk.gameObject.AddComponent<Obelisk>();
		obelisk.gameObject.AddComponent<AudioSource>();
		var actions = new[] {
			new BuildAction { prefab = farm.gameObject, cost = new ResourceData { wood = 5 }, description = "Workers farm food here." },
			new BuildAction { prefab = obelisk.gameObject, cost = new ResourceData { stone = 5, wood = 10 }, description = "Pulls the gems to it." },
		};
		AddWorker("Worker 1", -1f, -1.5f, actions);
		AddWorker("Worker 2", 0f, -1.5f, actions);

		// The two trees touch, so the spot each makes on the side of the other is pruned, and the
		// rock's spot on the storehouse's side is pruned too.
		AddResource("Tree", -4f, 2f, new ResourceData { wood = 2 }, WorkTarget.WorkType.SWEEP);
		AddResource("Tree", -3f, 2f, new ResourceData { wood = 2 }, WorkTarget.WorkType.SWEEP);
		AddResource("Rock", 3.2f, 0f, new ResourceData { stone = 2 }, WorkTarget.WorkType.STAB);
	}

	static GameObject Place(string name, float x = 0f, float y = 0f, Transform parent = null) {
		var obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, 0f);
		obj.transform.parent = parent;
		return obj;
	}

	static T Add<T>(string name, float x = 0f, float y = 0f, Transform parent = null) where T : Component, new() {
		return Place(name, x, y, parent).AddComponent<T>();
	}

	static T Prefab<T>(string name) where T : Component, new() {
		T component = Add<T>(name);
		component.gameObject.prefab = true;
		return component;
	}

	static void AddWorker(string name, float x, float y, BuildAction[] actions) {
		var worker = Place(name, x, y);
		worker.AddComponent<Selectable>().buildActions = actions;
		worker.AddComponent<Animator>();
		worker.AddComponent<Jitter>();
		worker.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		worker.AddComponent<Worker>().depositClip = new AudioClip();
	}

	static void AddResource(string name, float x, float y, ResourceData rates, WorkTarget.WorkType workType) {
		var target = Add<WorkTarget>(name, x, y);
		target.resourceRates = rates;
		target.workType = workType;
		target.workSound = new AudioClip();
		target.gameObject.AddComponent<BoxCollider2D>();
	}

	static void Line(params object[] words) {
		Console.WriteLine(string.Join(" ", words));
	}

	/// <summary>
	/// The state, ended by a line "---".
	/// </summary>
	public void Print() {
		ResourceData stock = gc.resources;
		Line("stock food", stock.food, "stone", stock.stone, "wood", stock.wood);
		if (panel.gameObject.activeInHierarchy) {
			var buttons = Object.FindObjectsOfType<PanelButton>().Select(b => b.GetComponent<RectTransform>().rect.x);
			Line("panel", panel.title.text, "|", panel.status.text, "| buttons at", string.Join(" ", buttons));
			if (panel.buildStatus.gameObject.activeInHierarchy) Line("build status", panel.buildStatus.text.text);
		} else {
			Line("panel hidden");
		}
		TooltipPanel tip = panel.tooltipPanel;
		if (tip.gameObject.activeInHierarchy) {
			string tint = tip.GetComponent<Image>().color.Equals(tip.goodColor) ? "good" : "bad";
			Line("tooltip", tip.title.text, "|", tip.description.text, "|", tip.cost.text, "|", tint);
		} else {
			Line("tooltip hidden");
		}
		Line("frame", view.topLeft.transform.position, view.topRight.transform.position, view.bottomLeft.transform.position, view.bottomRight.transform.position);
		foreach (var w in Object.FindObjectsOfType<Worker>()) Line("worker", w.name, w.transform.position, w.GetComponent<Selectable>().GetStatus());
		foreach (var b in Object.FindObjectsOfType<Building>()) Line("building", b.name, b.transform.position, "operational", b.IsOperational());
		foreach (var s in Object.FindObjectsOfType<BuildSite>()) Line("site", s.name, s.transform.position);
		Workspace[] spots = Object.FindObjectsOfType<Workspace>();
		Line("workspots", spots.Length, "taken", spots.Count(s => !s.Available()));
		foreach (var gem in gc.gemlist) Line("gem", gem.transform.position);
		foreach (var o in Object.FindObjectsOfType<Obelisk>()) Line("obelisk volume", o.GetComponent<AudioSource>().volume);
		Line("hint", gc.firstActionHint.activeSelf ? "shown" : "hidden");
		Line("---");
	}
}
