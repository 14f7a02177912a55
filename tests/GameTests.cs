using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one loaded level, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	/// <summary>
	/// The random seed is fixed so that target spawn positions repeat from run to run.
	/// </summary>
	static void Load(int level) {
		Input.axes.Clear();
		Input.buttons.Clear();
		Input.keysDown.Clear();
		Input.touches = new Touch[0];
		Input.acceleration = Vector3.zero;
		Input.deviceOrientation = DeviceOrientation.Unknown;
		Screen.lockCursor = false;
		Time.timeScale = 1;
		AudioSource.played.Clear();
		UnityEngine.Random.seed = 1;
		Scenes.Load(level);
	}

	/// <summary>
	/// Matches by prefix, so callers end a label with a space, as in "label 0 ", to keep 0 apart
	/// from longer texts such as "0:21".
	/// </summary>
	static bool Drew(string item) {
		return GUI.drawn.Any(d => d.StartsWith(item));
	}

	/// <summary>
	/// Both the cursor position and the click flag are set before the single frame runs, so the
	/// click is seen where the cursor is.
	/// </summary>
	static void Click(float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.click = true;
		Engine.Run(1);
	}

	/// <summary>
	/// If no object has that name, GameObject.Find gives null and the GetComponent call throws.
	/// </summary>
	static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Looked up anew on each use, so after a reload it returns the new level's instance; the
	/// restart tests rely on this for their NotSame checks.
	/// </summary>
	static LevelLogic Logic { get { return Find<LevelLogic>("Cannon-Controller"); } }

	[Fact]
	public void TitleScreenForcesLandscapeFollowsBallsAndPlayStartsTheGame() {
		Load(0);
		Input.deviceOrientation = DeviceOrientation.FaceUp;
		Engine.Run(1);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		// A ball that falls during the half-second wait is followed already.
		Engine.Run(29);
		Assert.True(Find<SmoothLookAt>("Main Camera").target);
		// After 121 frames in all the title screen lets the device rotate again, and the camera
		// has turned away from a y angle of 0.
		Engine.Run(91);
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		Assert.NotEqual(0f, Camera.main.transform.rotation.eulerAngles.y);

		// Hovering alone swaps in the highlighted texture and plays the hover sound before any
		// click.
		Input.mousePosition = new Vector3(600, 550, 0);
		Engine.Run(1);
		Assert.True(Drew("texture playOver"));
		Assert.Contains("over", AudioSource.played);
		Click(600, 550);
		Assert.Contains("click", AudioSource.played);
		Assert.True(Screen.lockCursor);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ArrowKeysCycleGroundAndSkyWrappingAtBothEnds() {
		Load(0);
		Renderer terrain = Find<Renderer>("Terrain");
		Input.keysDown.Add(KeyCode.LeftArrow);
		Input.keysDown.Add(KeyCode.DownArrow);
		Engine.Run(1);
		Assert.Equal("snow", terrain.material.name);
		Assert.Equal("night", RenderSettings.skybox.name);
		Input.keysDown.Add(KeyCode.RightArrow);
		Input.keysDown.Add(KeyCode.UpArrow);
		Engine.Run(1);
		Assert.Equal("grass", terrain.material.name);
		Assert.Equal("day", RenderSettings.skybox.name);
	}

	[Fact]
	public void AxesAndTouchesAimTheCannonAndTheCameraTurnsWithIt() {
		Load(1);
		Transform cannon = GameObject.Find("Cannon").transform;
		Input.axes["Vertical"] = 1;
		Engine.Run(60);
		// An x angle of 330 is 30 degrees of upward pitch, reached after 60 frames of full
		// Vertical input.
		Assert.Equal(330, cannon.rotation.eulerAngles.x, 0.5);
		Input.axes["Vertical"] = 0;
		Input.axes["Horizontal"] = 1;
		Engine.Run(30);
		Assert.Equal(45, cannon.rotation.eulerAngles.y, 0.5);
		Assert.Equal(45, Camera.main.transform.rotation.eulerAngles.y, 0.5);
		// The camera turns with the 45 degree yaw and moves sideways, to x of about −5.66.
		Assert.Equal(-5.66, Camera.main.transform.position.x, 0.05);
		Input.axes["Horizontal"] = 0;
		Input.touches = new[] { new Touch { position = new Vector2(10, 100), phase = TouchPhase.Stationary } };
		Engine.Run(60);
		Assert.Equal(340, cannon.rotation.eulerAngles.x, 0.5);
		Assert.True(Drew("texture arrowUp") && Drew("texture arrowDown"));
		// Tilted sideways past the threshold, with a small turn reading, the cannon keeps still.
		Input.acceleration = new Vector3(0.5f, 0.05f, -1);
		Engine.Run(30);
		Assert.Equal(45, cannon.rotation.eulerAngles.y, 0.5);
	}

	[Fact]
	public void HoldingFire1ChargesAndReleasingFiresAShell() {
		Load(1);
		KeyControl keys = Find<KeyControl>("Cannon-Controller");
		Input.mousePosition = new Vector3(200, 400, 0);
		Input.buttons.Add("Fire1");
		Engine.Run(10);
		Assert.Equal(0, keys.GetForceScale());
		Input.mousePosition = new Vector3(600, 400, 0);
		Engine.Run(60);
		Assert.Equal(0.5, keys.GetForceScale(), 0.01);
		// The exact rectangle text pins where the half-full charge bar is drawn.
		Assert.True(Drew("group (x:941.50, y:468.00, width:48.00, height:192.00)"));

		Input.buttons.Clear();
		Engine.Run(1);
		Rigidbody shell = Find<Rigidbody>("Shell(Clone)");
		// Half charge gives 6000 + 15000 * 0.5 = 13500, and 13500 * 0.02 / 14 ≈ 19.29 is the
		// expected launch speed.
		Assert.Equal((6000 + 15000 * 0.5) * 0.02 / 14, shell.velocity.magnitude, 0.1);
		Assert.True(shell.velocity.y > 0);
		Assert.Contains("fire", AudioSource.played);

		// Pressing again straight after a shot starts no new charge while the cannon recharges.
		Input.buttons.Add("Fire1");
		Engine.Run(1);
		Assert.Equal(0, keys.GetForceScale());
		Assert.True(Drew("texture notYetRecharged"));
	}

	[Fact]
	public void ShellsScoreOnTargetsAndLeaveDustAndCratersOnTerrain() {
		Load(1);
		FireScript fire = Find<FireScript>("Cannon-Controller");
		Engine.Run(2);
		GameObject target = Logic.GetTargets().Keys.Single();
		// Moves the spawned target into the shell's path so that the next shot hits it.
		target.transform.position = new Vector3(0, 1, 6);
		fire.Fire(0);
		Engine.Run(30);
		// A destroyed object compares equal to null, so this checks that the hit removed the
		// target.
		Assert.True(target == null);
		Assert.False(GameObject.Find("Shell(Clone)").renderer.enabled);
		Assert.Equal(30, Logic.GetStatistics().GetScore());
		Assert.Equal(1, Logic.GetStatistics().GetAccuracy());
		Engine.Run(120);
		Assert.Null(GameObject.Find("Shell(Clone)"));

		AudioSource.played.Clear();
		// With the target gone, this second shot comes down on the terrain.
		fire.Fire(0);
		Engine.Run(60);
		Assert.Null(GameObject.Find("Shell(Clone)"));
		Vector3 dust = GameObject.Find("Dust(Clone)").transform.position;
		Assert.Equal(dust.z, GameObject.Find("Crater(Clone)").transform.position.z);
		Assert.Equal(dust.z, GameObject.Find("MovingObject").transform.position.z, 0.5);
		Assert.Contains("thud", AudioSource.played);
	}

	[Fact]
	public void TerrainHitBeyond35UnitsLeavesDustButNoCrater() {
		Load(1);
		// The shell is placed 40 units from the origin on the x axis, past the 35 unit limit, so
		// no crater is made.
		Object.Instantiate(Find<FireScript>("Cannon-Controller").shell, new Vector3(-40, 0.2f, 0), Quaternion.identity);
		Engine.Run(30);
		Assert.NotNull(GameObject.Find("Dust(Clone)"));
		Assert.Null(GameObject.Find("Crater(Clone)"));
	}

	[Fact]
	public void TargetShowsLateCountsDownBlinksAndExpiresWithoutScore() {
		Load(1);
		Logic.targetSpawnSpeed = 0;
		Engine.Run(2);
		GameObject target = Logic.GetTargets().Keys.Single();
		Renderer face = target.transform.Find("Face").gameObject.renderer;
		// The new target starts hidden and appears 24 frames later.
		Assert.False(target.renderer.enabled || face.enabled);
		Engine.Run(24);
		Assert.True(target.renderer.enabled && face.enabled);
		TextMesh text = target.transform.GetComponentInChildren<TextMesh>();
		int seconds = int.Parse(text.text);
		Assert.InRange(seconds, 9, 24);
		Engine.Run(60);
		Assert.Equal(seconds - 1, int.Parse(text.text));

		// Waits until the countdown shows 0; after that the target blinks, so its visibility
		// differs on two frames in a row, and the face blinks with it.
		while (text.text != "0") {
			Engine.Run(1);
		}
		Engine.Run(1);
		bool shown = target.renderer.enabled;
		Engine.Run(1);
		Assert.NotEqual(shown, target.renderer.enabled);
		Assert.Equal(target.renderer.enabled, face.enabled);
		Engine.Run(61);
		// Once the target expires, the level holds exactly one target again, and no score is
		// given.
		Assert.True(target == null);
		Assert.DoesNotContain(target, Logic.GetTargets().Keys);
		Assert.Single(Logic.GetTargets());
		Assert.Equal(0, Logic.GetStatistics().GetScore());
	}

	[Fact]
	public void EachNewTargetGoesToTheRangeWithTheFewest() {
		Load(1);
		Logic.targetsLimit = 3;
		Logic.targetSpawnSpeed = 1000;
		Engine.Run(10);
		// Distances are measured from a point one unit above the origin, and sorted so that each
		// falls into a separate range.
		float[] distances = Logic.GetTargets().Keys.Select(t => t.transform.position - Vector3.up).Select(p => p.magnitude).OrderBy(d => d).ToArray();
		Assert.Equal(3, distances.Length);
		Assert.InRange(distances[0], 10, 20);
		Assert.InRange(distances[1], 20, 50);
		Assert.InRange(distances[2], 50, 80);
	}

	[Fact]
	public void RoundEndsInGameOverWithScoreAndAccuracyAndPlayAgainReloads() {
		Load(1);
		LevelLogic logic = Logic;
		logic.roundTime = 2;
		Engine.Run(1);
		for (int i = 0; i < 3; i++) {
			logic.ShotMade();
		}
		// Three shots and two hits of 25 give a score of 50 and an accuracy of 2/3, shown as
		// "67%".
		logic.GetStatistics().HitTarget(10, 25, 0);
		logic.GetStatistics().HitTarget(10, 25, 0);
		Engine.Run(120);
		Assert.True(logic.IsOver() && logic.IsPaused());
		Assert.Equal(0, Time.timeScale);
		Assert.True(Drew("texture gameOver"));
		Assert.True(Drew("label 50 ") && Drew("label 67% "));

		// Clicking Play Again loads a new level, so Logic now returns a different instance.
		Click(500, 148);
		Assert.NotSame(logic, Logic);
		Engine.Run(1);
		Assert.False(Logic.IsOver());
		Assert.Equal(299, Logic.GetRemainingTime());
	}

	[Fact]
	public void HudShowsSidebarBallCameraScoreAndBlinkingRadarMarks() {
		Load(1);
		Engine.Run(60);
		Assert.True(Drew("texture sidebar") && Drew("texture firebarBottom") && Drew("label 0 "));
		// Expected x is (709 + 44.25) / 1024 ≈ 0.7356.
		Assert.Equal((709 + 59 * 0.75) / 1024, Find<Camera>("Ball Camera").rect.x, 0.001);
		Assert.True(Drew("texture radarTarget "));
		bool hot = Drew("texture radarTargetHot");
		Engine.Run(1);
		Assert.NotEqual(hot, Drew("texture radarTargetHot"));
	}

	[Fact]
	public void TimeLabelPadsSecondsTurnsLowAtTheThresholdAndBeepsBelowIt() {
		Load(1);
		Logic.roundTime = 22;
		// The colour's string form is compared as the suffix of the drawn label.
		string normal = " " + new Color(1, 1, 1), low = " " + new Color(1, 0, 0);
		Engine.Run(1);
		// One frame into 22 seconds leaves about 21.98, shown as 0:21 with the seconds padded to
		// two digits.
		Assert.Contains(GUI.drawn, d => d.StartsWith("label 0:21 ") && d.EndsWith(normal));
		Engine.Run(60);
		Assert.Contains(GUI.drawn, d => d.StartsWith("label 0:20 ") && d.EndsWith(low));
		Assert.DoesNotContain("beep", AudioSource.played);
		Engine.Run(120);
		Assert.Contains("beep", AudioSource.played);
		// 1 + 60 + 120 + 660 = 841 frames is just over 14 seconds, so about 7.98 seconds remain,
		// shown as 0:07.
		Engine.Run(660);
		Assert.True(Drew("label 0:07 "));
	}

	[Fact]
	public void EscapePausesAndTheMenuResumesOrRestarts() {
		Load(1);
		Engine.Run(60);
		Input.keysDown.Add(KeyCode.Escape);
		Engine.Run(2);
		Assert.True(Logic.IsPaused());
		float time = Time.time;
		Engine.Run(60);
		// While the game is paused, Time.time stays where it was.
		Assert.Equal(time, Time.time);
		Assert.True(Drew("texture pause") && Drew("texture resume") && Drew("texture restart"));

		Input.mousePosition = new Vector3(500, 418, 0);
		Engine.Run(1);
		Assert.True(Drew("texture resumeOver"));
		Assert.Contains("over", AudioSource.played);
		Click(500, 418);
		Assert.False(Logic.IsPaused());
		Assert.Equal(1, Time.timeScale);

		Input.keysDown.Add(KeyCode.Escape);
		Engine.Run(1);
		LevelLogic logic = Logic;
		// Clicking Restart on the pause menu reloads the level, so the new instance starts with a
		// score of 0.
		Click(500, 328);
		Assert.NotSame(logic, Logic);
		Engine.Run(1);
		Assert.Equal(299, Logic.GetRemainingTime());
		Assert.Equal(0, Logic.GetStatistics().GetScore());
	}

	[Fact]
	public void StatisticsSumHitsOverShellsFiredAndResetClearsBoth() {
		Load(1);
		Engine.Run(1);
		GameStatistics statistics = Logic.GetStatistics();
		for (int i = 0; i < 4; i++) {
			Logic.ShotMade();
		}
		statistics.HitTarget(10, 50, 0);
		statistics.HitTarget(30, 150, 1);
		// The score is the sum of the second arguments, 50 + 150 = 200, and the accuracy is 2 hits
		// over 4 shots.
		Assert.Equal(200, statistics.GetScore());
		Assert.Equal(0.5f, statistics.GetAccuracy());
		statistics.Reset();
		Assert.Equal(0, statistics.GetScore());
		Assert.Equal(0, statistics.GetAccuracy());
	}

	[Fact]
	public void ElevationIsClampedToMinimumAndMaximum() {
		Load(1);
		Transform cannon = GameObject.Find("Cannon").transform;
		Input.axes["Vertical"] = 1;
		Engine.Run(240);
		// Elevation stops at 310, which is 50 degrees up, and at 350 when the cannon is lowered.
		Assert.Equal(310, cannon.rotation.eulerAngles.x, 0.5);
		Input.axes["Vertical"] = -1;
		Engine.Run(240);
		Assert.Equal(350, cannon.rotation.eulerAngles.x, 0.5);
	}

	[Fact]
	public void FireBeforeTheRechargeTimeReturnsFalse() {
		Load(1);
		FireScript fire = Find<FireScript>("Cannon-Controller");
		Engine.Run(1);
		Assert.True(fire.Fire(0));
		// A second shot straight away is refused; after 121 more frames the cannon can fire again.
		Assert.False(fire.Fire(1));
		Engine.Run(121);
		Assert.True(fire.Fire(1));
	}
}
