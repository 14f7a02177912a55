/*
 * The host's part of the scenes: builds level 0 (the title screen) and level 1 (the game) and
 * their prefabs with the objects, names, tags, components and inspector values that the scripts
 * look up, as Unity would load them. Textures, sounds and materials are blank placeholders.
 */
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// The builder is set before loading, so Engine.Load and any later Application.LoadLevel both
	/// rebuild levels through Build.
	/// </summary>
	public static void Load(int level) {
		Engine.levelBuilder = Build;
		Engine.Load(level);
	}

	/// <summary>
	/// Both levels share this base of target and shell prefabs, terrain and main camera, and the
	/// level number only chooses what is added on top. Any level other than 0 gets the game.
	/// </summary>
	static void Build(int level) {
		// Target and Shell are made first and are taken out of the level by Prefab, so they serve
		// only as templates for copies and never run as live objects.
		Transform target = Target();
		Transform shell = Shell();
		// A box spans its position plus or minus half its scale, so this terrain covers x and z
		// from -100 to 100 and y from -1 to 0. Its top is therefore at height 0, where falling
		// bodies meet it.
		GameObject terrain = Make("Terrain", new Vector3(0, -0.5f, 0));
		terrain.tag = "Terrain";
		terrain.transform.localScale = new Vector3(200, 1, 200);
		terrain.AddComponent<BoxCollider>();
		terrain.AddComponent<Renderer>().material = new Material { name = "grass" };
		GameObject camera = Make("Main Camera", new Vector3(0, 3, -8));
		// Camera.main searches for this tag, so changing it leaves every Camera.main lookup
		// without a camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		if (level == 0) {
			TitleScreen(terrain, camera, target, shell);
		} else {
			Game(camera, target, shell);
		}
	}

	static void TitleScreen(GameObject terrain, GameObject camera, Transform target, Transform shell) {
		camera.transform.position = new Vector3(0, 10, -50);
		camera.AddComponent<SmoothLookAt>();

		GameObject start = Make("StartGame", Vector3.zero);
		start.AddComponent<AudioSource>();
		StartGameScript startGame = start.AddComponent<StartGameScript>();
		startGame.targetPrefab = target;
		startGame.cannonballPrefab = shell;
		startGame.play = Tex("play", 256, 128);
		startGame.playOver = Tex("playOver", 256, 128);
		startGame.overSound = new AudioClip { name = "over" };
		startGame.clickSound = new AudioClip { name = "click" };

		CustomizeScript customize = terrain.AddComponent<CustomizeScript>();
		customize.terrain = terrain.transform;
		// Index 0 is the terrain's own grass material, and skyboxMaterials[0] is made the skybox
		// just below. The first entry of each list therefore matches what the title screen shows
		// at the start.
		customize.groundMaterials = new[] { terrain.renderer.material, new Material { name = "sand" }, new Material { name = "snow" } };
		customize.skyboxMaterials = new[] { new Material { name = "day" }, new Material { name = "dusk" }, new Material { name = "night" } };
		RenderSettings.skybox = customize.skyboxMaterials[0];
	}

	static void Game(GameObject camera, Transform target, Transform shell) {
		// The blur starts switched off.
		camera.AddComponent<BlurEffect>().enabled = false;
		// The sidebar and radar-top textures are single instances shared by GUIScript and
		// CannonRotate, so both scripts see the same names and sizes.
		Texture sidebar = Tex("sidebar", 420, 1024);
		Texture radarTop = Tex("radarTop", 256, 256);

		GameObject controller = Make("Cannon-Controller", Vector3.zero);
		controller.AddComponent<AudioSource>();
		controller.AddComponent<LevelLogic>().targetPrefab = target;
		GUIScript gui = controller.AddComponent<GUIScript>();
		gui.sidebar = sidebar;
		gui.radarTop = radarTop;
		gui.firebarBottom = Tex("firebarBottom", 64, 512);
		gui.firebarTop = Tex("firebarTop", 64, 512);
		gui.firebarScale = Tex("firebarScale", 64, 512);
		gui.rechargebarBottom = Tex("rechargebarBottom", 512, 32);
		gui.rechargebarScale = Tex("rechargebarScale", 512, 32);
		gui.radarBottom = Tex("radarBottom", 256, 256);
		gui.radarTarget = Tex("radarTarget", 16, 16);
		gui.radarTargetHot = Tex("radarTargetHot", 16, 16);
		gui.timeContainer = Tex("timeContainer", 256, 96);
		gui.scoreContainer = Tex("scoreContainer", 256, 96);
		gui.pauseTexture = Tex("pause", 4, 4);
		gui.notYetRechargedTexture = Tex("notYetRecharged", 512, 64);
		gui.gameOverTexture = Tex("gameOver", 768, 600);
		gui.resumeTexture = Tex("resume", 256, 64);
		gui.resumeOverTexture = Tex("resumeOver", 256, 64);
		gui.restartTexture = Tex("restart", 256, 64);
		gui.restartOverTexture = Tex("restartOver", 256, 64);
		gui.exitTexture = Tex("exit", 256, 64);
		gui.exitOverTexture = Tex("exitOver", 256, 64);
		gui.playAgainTexture = Tex("playAgain", 256, 64);
		gui.playAgainOverTexture = Tex("playAgainOver", 256, 64);
		gui.overSound = new AudioClip { name = "over" };
		gui.clickSound = new AudioClip { name = "click" };
		gui.timeRunningLowBeep = new AudioClip { name = "beep" };
		gui.timeStyle = new GUIStyle();
		gui.timeStyle.normal.textColor = new Color(1, 1, 1);
		gui.timeRunningLowColor = new Color(1, 0, 0);
		gui.scoreStyle = new GUIStyle();
		gui.scoreStatisticsStyle = new GUIStyle();
		gui.accuracyStatisticsStyle = new GUIStyle();
		controller.AddComponent<KeyControl>();
		FireScript fire = controller.AddComponent<FireScript>();
		fire.shell = shell;
		fire.fireSound = new AudioClip { name = "fire" };

		GameObject cannon = Make("Cannon", new Vector3(0, 1, 0));
		cannon.AddComponent<Renderer>();
		CannonRotate rotate = cannon.AddComponent<CannonRotate>();
		rotate.cannonController = controller.transform;
		rotate.sidebar = sidebar;
		rotate.radarTop = radarTop;
		rotate.arrowUp = Tex("arrowUp", 64, 128);
		rotate.arrowDown = Tex("arrowDown", 64, 128);
		Child("Muzzle", cannon, new Vector3(0, 0, 2));

		Make("MovingObject", Vector3.zero);
		GameObject ballCamera = Make("Ball Camera", new Vector3(0, 2, -3));
		// Depth 1 puts this camera above the main camera, whose depth is left at the default 0.
		ballCamera.AddComponent<Camera>().depth = 1;
		gui.ballCamera = ballCamera.GetComponent<Camera>();
	}

	static Transform Target() {
		GameObject target = Make("Target", Vector3.zero);
		target.tag = "Target";
		// Scale 2 makes the target's box reach one unit out from its centre on each axis, and the
		// Text child is placed 1.5 up.
		target.transform.localScale = new Vector3(2, 2, 2);
		target.AddComponent<BoxCollider>();
		target.AddComponent<Renderer>();
		target.AddComponent<AudioSource>();
		target.AddComponent<TargetSpawnScript>().spawnSound = new AudioClip { name = "spawn" };
		Child("Face", target, Vector3.zero).AddComponent<Renderer>();
		Child("Text", target, new Vector3(0, 1.5f, 0)).AddComponent<TextMesh>();
		return Prefab(target);
	}

	static Transform Shell() {
		GameObject shell = Make("Shell", Vector3.zero);
		shell.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		// Heavy enough that the maximum force carries a shell about 90 units at 45 degrees.
		shell.AddComponent<Rigidbody>().mass = 14;
		shell.AddComponent<Renderer>();
		shell.AddComponent<Detonator>();
		BallCollideScript collide = shell.AddComponent<BallCollideScript>();
		collide.terrainCollisionClip = new AudioClip { name = "thud" };
		// Dust and crater are made into prefabs as well. They leave the level and reach the
		// shell's collide script only as templates.
		GameObject dust = Make("Dust", Vector3.zero);
		dust.AddComponent<Renderer>();
		collide.dust = Prefab(dust);
		GameObject crater = Make("Crater", Vector3.zero);
		crater.AddComponent<Renderer>();
		collide.terrainCrater = Prefab(crater);
		return Prefab(shell);
	}

	static GameObject Make(string name, Vector3 position) {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go;
	}

	static GameObject Child(string name, GameObject parent, Vector3 localPosition) {
		GameObject child = Make(name, localPosition);
		child.transform.parent = parent.transform;
		return child;
	}

	static Transform Prefab(GameObject go) {
		Engine.Prefab(go);
		return go.transform;
	}

	/// <summary>
	/// Only a name and a size are set. GUI lines print the texture's name, so these names are what
	/// the show command lists.
	/// </summary>
	static Texture Tex(string name, int width, int height) {
		return new Texture { name = name, width = width, height = height };
	}
}
