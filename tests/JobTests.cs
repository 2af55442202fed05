/*
 * Drives a whole Scene through its host calls (Knob, Frame, Jump, Space, Hit) and checks the
 * horse's motion, its animation clips and sounds, barrier counting, the guide arrow, and the win
 * popup with its saved gold and level progress. Each test builds its own scene with Begin and
 * reads results from the scene's objects and from PlayerPrefs. Saved values stay empty until a
 * test sets them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one after another: the scripts keep their singletons in statics.
public class JobTests : IDisposable {
	Scene s;

	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts with no saved prefs, and
	/// GetInt gives 0 for each key until set.
	/// </summary>
	public JobTests() => File.Delete("playerprefs.txt");
	public void Dispose() => s.Dispose();

	/// <summary>
	/// The scene is kept in s so that Frames, Clear and Dispose act on it.
	/// </summary>
	Scene Begin(int currenthorse = 0, int currentlvl = 0) {
		s = new Scene(currenthorse, currentlvl);
		s.Start();
		return s;
	}

	void Frames(int n) { for (; n > 0; n--) s.Frame(); }

	/// <summary>
	/// A barrier is cleared by a trueway hit and then a score hit, the order
	/// BarriersCountOnlyTruewayThenScore shows is counted.
	/// </summary>
	void Clear(int barriers) { for (; barriers > 0; barriers--) { s.Hit("trueway"); s.Hit("score"); } }

	[Fact]
	public void StartShowsTheChosenHorseAndLoadsTheSavedGold() {
		PlayerPrefs.SetInt("gold", 7);
		Begin(currenthorse: 1);
		Assert.Equal(new[] { false, true, false }, s.horse.meshs.Select(m => m.activeSelf));
		Assert.Equal(7, s.game.gold);
		Assert.True(s.horse.clips[0].isPlaying);
	}

	[Fact]
	public void JoystickPosIsTheKnobsOffset() {
		Begin().Knob(30, -20);
		s.Frame();
		Assert.Equal((30f, -20f), (s.joystick.pos.x, s.joystick.pos.y));
	}

	[Fact]
	public void RunSpeedGrowsWithTheSquareOfThePush() {
		Begin().Knob(0, 56);
		Frames(50);
		// speedMove*2*0.8*0.8 units a second, for one second.
		Assert.Equal(s.horse.speedMove * 2 * 0.64f, s.horse.transform.position.z, 2);
		Assert.True(s.horse.horse.IsPlaying("horse_run") && s.horse.ridden.IsPlaying("rider_run"));
		Assert.True(s.horse.clips[2].isPlaying);
	}

	/// <summary>
	/// A sideways push of 35 walks with the heading turned to 10 degrees, and a backward push of 70
	/// walks back 2 units in 10 frames. A push of 56 with 35 sideways runs and turns right, or left
	/// at -35 (heading 350).
	/// </summary>
	[Theory]
	[InlineData(0, 0, "stay", "stay", 0, 0)]
	[InlineData(35, 0, "walk", "walk", 10, 0)]
	[InlineData(0, -70, "walk", "walk", 0, -2)]
	[InlineData(35, 56, "run_R", "run", 10, 12.8)]
	[InlineData(-35, 56, "run_L", "run", 350, 12.8)]
	public void RideBranches(float x, float y, string horseClip, string riderClip, float heading, double distance) {
		Begin().Knob(x, y);
		Frames(10);
		var p = s.horse.transform.position;
		Assert.True(s.horse.horse.IsPlaying("horse_" + horseClip) && s.horse.ridden.IsPlaying("rider_" + riderClip));
		Assert.Equal(heading, s.horse.transform.eulerAngles.y, 2);
		// The distance takes the sign of z, so walking backward gives a negative value, as in the
		// -2 row.
		Assert.Equal(distance, Math.Sign(p.z) * Math.Sqrt(p.x * p.x + p.z * p.z), 1);
		// The walk sound plays through: it is not restarted every frame.
		Assert.True(s.horse.clips[3].time > 0);
	}

	[Fact]
	public void JumpButtonLiftsTheHorseAboutAMetre() {
		Begin().Knob(0, 70);
		s.Frame();
		s.Jump();
		Assert.True(s.horse.horse.IsPlaying("horse_jump") && s.horse.ridden.IsPlaying("rider_jump"));
		Assert.True(s.horse.clips[1].isPlaying);
		float top = 0;
		// The frame runs after the height is read, so the first reading is taken right after Jump.
		for (int n = 0; n < 60; n++, s.Frame()) top = Math.Max(top, s.horse.transform.position.y);
		Assert.InRange(top, 0.8f, 1.2f);
	}

	[Fact]
	public void JumpRules() {
		Begin().Knob(0, -70);
		s.Frame();
		s.Jump();
		// Jumping while walking backward does nothing: no clip, no flag and no lift.
		Assert.False(s.horse.horse.IsPlaying("horse_jump") || s.horse.needtojump);
		Assert.Equal(0, s.horse.rb.velocity.y);
		s.Knob(0, 70);
		s.Frame();
		// Space puts the horse in the air; five frames later, a second Jump must not raise its
		// upward speed.
		s.Space();
		Frames(5);
		float vy = s.horse.rb.velocity.y;
		s.Jump();
		Assert.True(s.horse.rb.velocity.y < vy);
	}

	[Fact]
	public void BarriersCountOnlyTruewayThenScore() {
		Begin().Hit("score");
		Assert.Equal(0, s.horse.numbersuccess);
		Clear(1);
		Assert.Equal((1, 1), (s.horse.numbersuccess, s.horse.currentbarrier));
		Assert.True(s.game.barriers[1].activeSelf);
		Assert.Same(s.game.barriers[1], s.guide.target);
	}

	[Fact]
	public void FaultsCountOnce() {
		Begin().Hit("pole");
		s.Hit("pole");
		// A second pole hit is not counted, and a fault takes one off the successes, leaving -1.
		Assert.Equal((1, -1), (s.horse.numberfalis, s.horse.numbersuccess));
		Assert.True(s.horse.clips[4].isPlaying);
		Frames(30);
		Assert.Equal(0, s.triggers[0]["pole"].transform.position.y);
		s.Hit("fault");
		s.Hit("fault");
		Assert.Equal(2, s.horse.numberfalis);
	}

	[Fact]
	public void ArrowFacesTheCurrentBarrier() {
		Begin().horse.transform.position = new Vector3(40, 0, 0);
		s.Frame();
		Assert.Equal(315, s.guide.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void CleanRoundWinsAndSavesTheGold() {
		PlayerPrefs.SetInt("gold", 5);
		Begin(currenthorse: 1, currentlvl: 2);
		var console = new StringWriter();
		Console.SetOut(console);
		Clear(3);
		s.Hit("end");
		Assert.Equal("You Win", s.game.PF.text);
		Assert.True(s.game.PopupWin.activeSelf && s.game.Nextlvl.activeSelf && !s.game.PopupGUI.activeSelf);
		// 5 saved, plus 2 * 3 / 2 = 3 in integer math, plus 10, gives 18.
		Assert.Equal(5 + 2 * 3 / 2 + 10, PlayerPrefs.GetInt("gold"));
		// Winning level index 2 opens up to 3.
		Assert.Equal(3, PlayerPrefs.GetInt("maxopen"));
		Assert.Equal((0f, 0f), (Time.timeScale, s.horse.clips[2].volume));
		Assert.Equal(0, s.game.CameraMain.transform.eulerAngles.y);
		Assert.Contains("User Win", console.ToString());
		Assert.Contains("\"win\"", console.ToString());
		// Winning an earlier level again keeps the later levels open.
		s.Dispose();
		Begin();
		Clear(3);
		s.Hit("end");
		Assert.Equal(3, PlayerPrefs.GetInt("maxopen"));
	}

	[Fact]
	public void RoundWithFaultsSaysHowManyWereTaken() {
		// Ending before clearing any barrier shows no win popup.
		Begin().Hit("end");
		Assert.False(s.game.PopupWin.activeSelf);
		// Each of the three barriers takes a pole hit and a fault before it is cleared, so none
		// count as passed, and no gold or levels are saved.
		for (int b = 0; b < 3; b++) { s.Hit("pole"); s.Hit("fault"); Clear(1); }
		s.Hit("end");
		Assert.Equal("You took 0 hardles of 3", s.game.PF.text);
		Assert.Equal("Passed Barriers: 0", s.game.Passed.text);
		Assert.False(s.game.Nextlvl.activeSelf);
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("gold"), PlayerPrefs.GetInt("maxopen")));
	}
}
