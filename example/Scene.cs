/*
 * Builds the game's scene in code and stands in for the engine's loop. The constructor makes every
 * object, attaches the game's components and fills their fields. After that, Start must run once
 * before any frames. Each frame sends Update to the joystick, the horse and the arrow, then steps
 * physics. Hit, Space and Jump each inject one event and then run a frame. Line and Results read
 * state back for printing, and Dispose destroys every object made here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scene wired as the editor would wire it, and the engine's part: Start, frames, keys, triggers.
public class Scene : IDisposable {
	/// <summary>
	/// The knob's centre; Knob offsets Joy from it, so "knob 0 0" puts it back here.
	/// </summary>
	static readonly Vector3 rest = new Vector3(100, 100, 0);
	readonly List<GameObject> objects = new List<GameObject>();
	public GameManager game;
	public horseController horse;
	public moveController joystick;
	public arrow guide;
	// Each barrier's triggers by the ride script's names; the end trigger lies past the last one.
	public Dictionary<string, Collider>[] triggers = new Dictionary<string, Collider>[3];
	public Collider end;

	/// <summary>
	/// Every object is recorded for Dispose; one made inactive is left out of physics and
	/// FindObjectOfType until it is activated.
	/// </summary>
	GameObject Make(string name, Vector3 at = default, bool active = true) {
		var g = new GameObject(name);
		g.transform.position = at;
		g.SetActive(active);
		objects.Add(g);
		return g;
	}

	Collider Trigger(string tag, int layer, Vector3 at) {
		var col = Make(tag, at).AddComponent<Collider>();
		col.tag = tag;
		col.gameObject.layer = layer;
		return col;
	}

	public Scene(int currenthorse = 0, int currentlvl = 0) {
		// Time is static and shared by all scenes, so each new scene resets it.
		Time.timeScale = 1;
		Time.time = 0;
		game = Make("GameManager").AddComponent<GameManager>();
		game.currenthorse = currenthorse;
		game.currentlvl = currentlvl;
		game.barriers = new GameObject[triggers.Length];
		for (int i = 0; i < triggers.Length; i++) {
			// Barriers zigzag down the course: i=0 at (0,0,40), i=1 at (40,0,80), i=2 at
			// (0,0,120); only barrier 0 starts active.
			var at = new Vector3(40 * (i % 2), 0, 40 * (i + 1));
			game.barriers[i] = Make("barrier" + i, at, i == 0);
			triggers[i] = new Dictionary<string, Collider> {
				["trueway"] = Trigger("Trueway", 0, at), ["score"] = Trigger("Score", 0, at),
				["pole"] = Trigger("pole", 8, at + new Vector3(0, 1, 0)), ["fault"] = Trigger("fault", 10, at) };
			// Kinematic, so Physics.Simulate skips the pole and it stays where it was put.
			triggers[i]["pole"].gameObject.AddComponent<Rigidbody>().isKinematic = true;
		}
		end = Trigger("end", 0, new Vector3(0, 0, 160));
		game.Passed = Make("Passed").AddComponent<Text>();
		game.Failed = Make("Failed").AddComponent<Text>();
		game.TextScores = Make("TextScores").AddComponent<Text>();
		game.PF = Make("PF").AddComponent<Text>();
		game.Nextlvl = Make("Nextlvl", active: false);
		game.PopupWin = Make("PopupWin", active: false);
		game.PopupGUI = Make("PopupGUI");
		game.CameraMain = Make("CameraMain", new Vector3(0, 10, -10));

		var rider = Make("horse");
		horse = rider.AddComponent<horseController>();
		// An impulse of jumpheight*speedMove = 60 at a full push lifts this mass about a metre.
		rider.AddComponent<Rigidbody>().mass = 13.5f;
		horse.horse = Make("horse model").AddComponent<Animation>();
		horse.ridden = Make("rider model").AddComponent<Animation>();
		// start, jump, run, walk, knock
		horse.clips = Enumerable.Range(0, 5).Select(_ => rider.AddComponent<AudioSource>()).ToArray();
		horse.meshs = Enumerable.Range(0, 3).Select(i => Make("mesh" + i)).ToArray();

		joystick = Make("joystick").AddComponent<moveController>();
		joystick.Joy = Make("Joy", rest);
		guide = Make("arrow").AddComponent<arrow>();
		guide.target = game.barriers[0];
	}

	public void Start() {
		// Start goes out in this order, joystick before horse before arrow.
		joystick.gameObject.SendMessage("Start");
		horse.gameObject.SendMessage("Start");
		guide.gameObject.SendMessage("Start");
	}

	public void Frame() {
		// Each frame is 0.02 s at timeScale 1; a timeScale of 0 freezes time and motion.
		Time.deltaTime = 0.02f * Time.timeScale;
		Time.time += Time.deltaTime;
		joystick.gameObject.SendMessage("Update");
		horse.gameObject.SendMessage("Update");
		// The arrow rides with the horse, as a child object would.
		guide.transform.position = horse.transform.position;
		guide.gameObject.SendMessage("Update");
		// Physics runs after the scripts, so velocities set during Update move the horse in the
		// same frame.
		Physics.Simulate(Time.deltaTime);
		// Clearing the key after the frame makes a press last exactly one frame.
		Input.down = null;
	}

	public void Knob(float x, float y) => joystick.Joy.transform.position = rest + new Vector3(x, y, 0);

	public void Space() {
		Input.down = KeyCode.Space;
		Frame();
	}

	// The on-screen jump button, as a UI Button calls it.
	public void Jump() {
		horse.setjump();
		Frame();
	}

	// The horse rides into a trigger of the barrier it is at; a disabled or inactive one sends nothing.
	public void Hit(string name) {
		// Once the horse passes the last barrier, the index is clamped to barrier 2; an unknown
		// name throws KeyNotFoundException.
		var col = name == "end" ? end : triggers[Math.Min(horse.currentbarrier, triggers.Length - 1)][name];
		if (col.enabled && col.gameObject.activeSelf) horse.gameObject.SendMessage("OnTriggerEnter", col);
		Frame();
	}

	/// <summary>
	/// Returns the first name in this order that is playing, for example "horse_run", or "-" if
	/// none is.
	/// </summary>
	static string Clip(Animation a, string prefix) =>
		new[] { "jump", "run", "run_L", "run_R", "walk", "stay" }.Select(c => prefix + c).FirstOrDefault(a.IsPlaying) ?? "-";

	public string Line() {
		var t = horse.transform;
		return $"t={Time.time:0.00} pos=({t.position.x:0.00},{t.position.y:0.00},{t.position.z:0.00}) heading={t.eulerAngles.y:0.0}"
			+ $" vy={horse.rb.velocity.y:0.00} horse={Clip(horse.horse, "horse_")} rider={Clip(horse.ridden, "rider_")}"
			+ $" passed={horse.numbersuccess} failed={horse.numberfalis} barrier={horse.currentbarrier}"
			+ $" arrow={guide.target.name} heading={guide.transform.eulerAngles.y:0.0}";
	}

	public string Results() =>
		$"results: {game.PF.text} | {game.Passed.text} | {game.Failed.text} | {game.TextScores.text} | next level "
		+ (game.Nextlvl.activeSelf ? "shown" : "hidden") + $" | saved gold={PlayerPrefs.GetInt("gold")} maxopen={PlayerPrefs.GetInt("maxopen")}";

	/// <summary>
	/// Each object made here is destroyed, which also marks its components as destroyed.
	/// </summary>
	public void Dispose() => objects.ForEach(UnityEngine.Object.Destroy);
}
