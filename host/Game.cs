using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One game: builds the scene, loads it as Unity does, runs frames at a fixed game step and
/// carries out typed commands (tap, drag, click, type, key, wait, show, quit).
/// </summary>
public class Game
{
	public const float Step = 0.05f;
	/// <summary>Where the pointer presses the interface: a world point over no map item.</summary>
	public static readonly Vector3 Interface = new Vector3(1000, 1000);
	readonly TextWriter output;

	public Game(TextWriter output)
	{
		this.output = output;
		// The game's static fields as a fresh start of the player has them.
		MainMenuManager.ListItem = new List<CellCtrl>();
		MainMenuManager.ListNest = new List<GameObject>();
		MainMenuManager.go_selected = null;
		PanelFeedDragon.infoDragon = null;
		PanelFeedDragon.element = null;
		Engine.Reset();
		Scene.Build();
		Engine.Load();
		Frames(1f);
		Report();
	}

	void Report()
	{
		foreach (string error in Engine.errors) output.WriteLine("error: " + error);
	}

	public bool Quit { get { return Application.isQuitting; } }

	public void Frames(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Step); i++) Engine.Tick(Step);
	}

	/// <summary>Carries out one command line; false once the game has ended.</summary>
	public bool Run(string line)
	{
		Engine.errors.Clear();
		bool go = Command(line);
		Report();
		return go;
	}

	bool Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return !Quit;
		string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
		switch (words[0])
		{
			case "tap": Tap(rest); break;
			case "drag": Drag(words[1], Num(words[2]), Num(words[3])); break;
			case "click": Click(rest); break;
			case "type": Type(words[1], words.Length > 2 ? rest.Substring(words[1].Length).Trim() : ""); break;
			case "key": Key(words[1]); break;
			case "wait": Frames(Num(words[1])); break;
			case "show": Show(); break;
			case "quit": return false;
			default: output.WriteLine("unknown command: " + words[0]); break;
		}
		return !Quit;
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static IEnumerable<GameObject> Tree(GameObject go)
	{
		yield return go;
		foreach (Transform child in go.transform.children.ToList())
			foreach (GameObject g in Tree(child.gameObject)) yield return g;
	}

	static IEnumerable<GameObject> Roots()
	{
		return Engine.objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToList();
	}

	/// <summary>Active, and no panel body scaled to zero above it.</summary>
	static bool Visible(GameObject go)
	{
		if (!go.activeInHierarchy) return false;
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.localScale.x == 0 || t.localScale.y == 0) return false;
		return true;
	}

	/// <summary>NAME#N: the N-th of the objects that fit; 1 without #N.</summary>
	static int Nth(ref string name)
	{
		int hash = name.LastIndexOf('#');
		if (hash <= 0 || !int.TryParse(name.Substring(hash + 1), out int nth)) return 1;
		name = name.Substring(0, hash);
		return nth;
	}

	GameObject Find(string name)
	{
		int nth = Nth(ref name);
		GameObject go = Roots().SelectMany(Tree).Where(g => g.name == name && Visible(g)).Skip(nth - 1).FirstOrDefault();
		if (go == null) output.WriteLine("nothing named " + name);
		return go;
	}

	/// <summary>NAME is an object, or two numbers: a world position such as empty ground.</summary>
	void Tap(string name)
	{
		string[] xy = name.Split(' ');
		Vector3 pos;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
			pos = new Vector3(x, y);
		else
		{
			GameObject go = Find(name);
			if (go == null) return;
			pos = go.transform.position;
		}
		Press(pos);
	}

	/// <summary>
	/// The pointer down in one frame and up in the next, whose events run before Update; then
	/// settle seconds of frames.
	/// </summary>
	public void Press(Vector3 pos, Action events = null, float settle = 1f)
	{
		Input.Mouse(pos, true, false);
		Engine.Tick(Step);
		Input.Mouse(pos, false, true);
		Engine.Tick(Step, events);
		Frames(settle);
	}

	void Drag(string name, float dx, float dy)
	{
		GameObject go = Find(name);
		if (go == null) return;
		Vector3 from = go.transform.position, to = from + new Vector3(dx, dy);
		Input.Mouse(from, true, false);
		Engine.Tick(Step);
		for (int i = 1; i <= 10; i++)
		{
			Input.Mouse(from + (to - from) * (i / 10f), false, false);
			Engine.Tick(Step);
		}
		Frames(0.3f);
		Input.Mouse(to, false, true);
		Engine.Tick(Step);
		Frames(1f);
	}

	static string Label(GameObject go)
	{
		return string.Join(" ", Tree(go).Where(Visible).Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => t.text));
	}

	/// <summary>The open layer whose backdrop catches the pointer: the panels, else the buy dialog.</summary>
	static GameObject Layer()
	{
		MainMenuManager mm = MainMenuManager.Instance;
		if (mm.go_Panel.activeInHierarchy) return mm.go_Panel;
		GameObject dialog = mm.go_Market.GetComponent<MarketManager>().go_BuyItem;
		return dialog.activeInHierarchy ? dialog : null;
	}

	static bool Under(GameObject go, GameObject layer)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.gameObject == layer) return true;
		return false;
	}

	/// <summary>
	/// TARGET#N presses the N-th of the buttons that fit, as Unity's event system does: the pointer
	/// goes down in one frame and up in the next, whose onClick runs before Update and LateUpdate.
	/// </summary>
	void Click(string target)
	{
		int nth = Nth(ref target);
		List<Button> fit = Roots().SelectMany(Tree).Where(Visible).Select(g => g.GetComponent<Button>())
			.Where(b => b != null && (b.name == target || Label(b.gameObject) == target || Tree(b.gameObject).Where(Visible).Any(g => g.GetComponent<Text>() != null && g.GetComponent<Text>().text == target))).ToList();
		GameObject layer = Layer();
		Button button = fit.Where(b => layer == null || Under(b.gameObject, layer)).Skip(nth - 1).FirstOrDefault();
		if (button == null)
			output.WriteLine(fit.Count >= nth ? "button " + target + " is covered" : "no button " + target);
		else if (!button.interactable)
			output.WriteLine("button " + target + " cannot be pressed");
		else
			Press(Interface, button.onClick.Invoke);
	}

	void Type(string name, string text)
	{
		GameObject go = Find(name);
		if (go != null) go.GetComponent<InputField>().text = text;
	}

	void Key(string key)
	{
		if (!Enum.TryParse(key, out KeyCode code) || !Enum.IsDefined(code))
		{
			output.WriteLine("no key " + key);
			return;
		}
		Input.Press(code);
		Engine.Tick(Step);
		Frames(0.5f);
	}

	static string Path(GameObject go)
	{
		var names = new List<string>();
		for (Transform t = go.transform; t.parent != null; t = t.parent)
			if (t.name != "New Game Object") names.Insert(0, t.name);
		return string.Join("/", names);
	}

	/// <summary>Prints what the screen shows: map items, dragons, texts, buttons and pictures.</summary>
	public void Show()
	{
		foreach (GameObject root in Roots())
			foreach (GameObject go in Tree(root).Where(Visible).ToList())
			{
				CellCtrl cell = go.GetComponent<CellCtrl>();
				if (cell != null) ShowItem(cell);
				else if (UnderCell(go)) continue;
				else if (go.GetComponent<ItemMove>() != null) ShowMove(go.GetComponent<ItemMove>());
				else if (go.transform.parent != null && go.transform.parent.GetComponent<ItemMove>() != null) continue;
				else ShowUi(go);
			}
	}

	/// <summary>Whether the object stands under a map item, which prints it with the item.</summary>
	static bool UnderCell(GameObject go)
	{
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			if (t.GetComponent<CellCtrl>() != null) return true;
		return false;
	}

	void ShowItem(CellCtrl cell)
	{
		Image img = cell.GetComponent<Image>();
		var parts = new List<string> { string.Format("item {0} {1} ({2}) tile {3},{4} picture {5}", cell.name, cell.infoItem.id, cell.infoItem.type, cell.toado.x, cell.toado.y, img.sprite ? img.sprite.name : "none") };
		if (img.color == Color.gray) parts[0] += " grey";
		if (img.color.a < 1) parts[0] += " translucent";
		foreach (GameObject go in Tree(cell.gameObject).Skip(1).Where(Visible))
		{
			if (go.GetComponent<SkeletonAnimation>() != null) continue;
			Image i = go.GetComponent<Image>();
			Text t = go.GetComponent<Text>();
			if (go.GetComponent<Button>() != null) parts.Add("button " + go.name);
			else if (go.GetComponent<ProgressItem>() != null) parts.Add("countdown");
			else if (i != null && i.sprite) parts.Add(go.name + " " + i.sprite.name);
			else if (i != null) parts.Add(go.name);
			if (t != null && t.text != "") parts.Add(go.name + " " + t.text);
		}
		output.WriteLine(string.Join("; ", parts));
		foreach (SkeletonAnimation anim in Tree(cell.gameObject).Where(Visible).Select(g => g.GetComponent<SkeletonAnimation>()).Where(a => a != null))
			output.WriteLine("dragon {0} in {1} animation {2}", anim.initialSkinName, cell.name, anim.AnimationName);
	}

	void ShowMove(ItemMove move)
	{
		bool blocked = move.listBgEnable.Any(g => g.GetComponent<Image>().color.g < 0.5f);
		output.WriteLine("move {0} to tile {1},{2}: {3}", MainMenuManager.go_selected.name, move.toado.x, move.toado.y, blocked ? "blocked" : "free");
	}

	void ShowUi(GameObject go)
	{
		Text t = go.GetComponent<Text>();
		bool label = go.transform.parent != null && go.transform.parent.GetComponent<Button>() != null;
		if (t != null && t.enabled && !string.IsNullOrEmpty(t.text) && !label)
			output.WriteLine("text {0}: {1}", Path(go), t.text.Replace("\n", " "));
		Button b = go.GetComponent<Button>();
		if (b != null)
			output.WriteLine("button {0} [{1}]{2}", Path(go), Label(go), b.interactable ? "" : " (cannot be pressed)");
		Image i = go.GetComponent<Image>();
		if (i != null && i.enabled && i.sprite)
			output.WriteLine("picture {0}: {1}", Path(go), i.sprite.name);
		if (i != null && i.fillAmount < 1)
			output.WriteLine("bar {0}: {1:0.##}", Path(go), i.fillAmount);
		SkeletonAnimation anim = go.GetComponent<SkeletonAnimation>();
		if (anim != null)
			output.WriteLine("dragon {0} on {1} animation {2}", anim.initialSkinName, Path(go), anim.AnimationName);
	}
}
