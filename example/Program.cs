/*
 * Builds two levels by hand, registers them in Engine.levels, and plays them from console lines.
 * Main loads Title, then reads each line. "draws" prints the GUI draws recorded in the last frame.
 * Any other line gives a frame count, the keys to hold and an optional mouse position, which are
 * applied before that many 1/60 s frames run. After each line, Status reports positions, health,
 * fade state and counts read from the scene. The builders use Make for placed objects, Prefab for
 * templates kept out of the scene, and Blank to fill public texture fields with named
 * placeholders.
 */
using UnityEngine;

// The engine's part that the scene files would do: builds the title and Level1 from the scripts and plays them from typed input.
static class Program {
	static readonly Vector3 One = V(1, 1, 1);

	/// <summary>
	/// Leaving z at 0 keeps every placed object in the x-y plane that the camera at z -15 looks
	/// across and the mouse plane covers.
	/// </summary>
	static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);

	static void Main() {
		// The screen size is set first because Camera.ScreenPointToRay scales the mouse position
		// by it, so the mouse X Y on an input line are pixels of a 1280 by 720 screen.
		Screen.width = 1280;
		Screen.height = 720;
		Engine.levels["Title"] = Title;
		Engine.levels["Level1"] = Level1;
		Engine.Load("Title");
		int frame = 0;
		string line;
		// Reading stops at the end of input or once Engine.quit has been set.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "draws") {
				// Frame clears GUI.draws before each OnGUI pass, so this lists only the last
				// frame's draws; a null texture prints as an empty name.
				foreach (var draw in GUI.draws) Console.WriteLine($"  {draw.texture?.name} {draw.rect} alpha {draw.color.a:F2}");
				continue;
			}
			// The mouse is parsed into a copy and written back only after the whole line parses,
			// so a bad line leaves it where it was.
			var mouse = Input.mousePosition;
			// A line like "30 d space" holds d and space for 30 frames; "10 mouse 640 360" points
			// at the middle of the screen for 10 frames.
			bool typo = !int.TryParse(words[0], out int frames);
			for (int i = 1; i < words.Length; i++) {
				// The single | runs both parses and moves i past both numbers even if the first
				// parse fails; "mouse" without two words after it is held as a key named mouse.
				if (words[i] == "mouse" && i + 2 < words.Length) typo |= !float.TryParse(words[++i], out mouse.x) | !float.TryParse(words[++i], out mouse.y);
				else Engine.keys.Add(words[i]);
			}
			if (typo) {
				// Keys added before the error are dropped, so nothing stays held into the next
				// line.
				Engine.keys.Clear();
				Console.WriteLine("a line is: FRAMES [keys held] [mouse X Y], or draws");
				continue;
			}
			Input.mousePosition = mouse;
			// Keys stay held for every frame of the line, but Frame copies them into
			// Input.lastKeys, so GetKeyDown and anyKeyDown see them only in the first frame;
			// quitting cuts the run short.
			for (; frames > 0 && !Engine.quit; frames--, frame++) Engine.Frame(1 / 60f);
			Engine.keys.Clear();
			Console.WriteLine(Status(frame));
		}
	}

	/// <summary>
	/// Each position shows "-" when no object of that name is in the scene, for example after Bit
	/// is removed. Bullets are counted by their BulletMovement component, and the Bullet template
	/// was taken out of the scene, so only fired copies count.
	/// </summary>
	static string Status(int frame) {
		GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name);
		string At(string name) => Find(name)?.transform.position.ToString() ?? "-";
		var overlay = Find("Overlay")?.GetComponent<GUITexture>();
		return $"frame {frame} {Application.loadedLevelName} bit {At("Bit")} bot {At("Bot")} health {PlayerHealth.BITBOTHEALTH} fade {FadeTransition.state}"
			+ (overlay == null ? "" : $" alpha {overlay.color.a:F2}") + $" laser {Find("Laser")?.transform.position.y.ToString("F1") ?? "-"}"
			+ $" enemies {Engine.scene.Count(g => g.tag == "enemy")} bullets {Engine.scene.Count(g => g.GetComponent<BulletMovement>() != null)} cam {At("Main Camera")}"
			+ (Engine.quit ? " quit" : "");
	}

	/// <summary>
	/// Positions are world positions, and the parent is set last, which does not move the object;
	/// later moves of the parent carry it along. solid adds a Collider, which Physics treats as a
	/// box the size of localScale.
	/// </summary>
	static GameObject Make(string name, Vector3 position, Vector3 scale, string tag = "Untagged", bool solid = false, GameObject parent = null) {
		var gameObject = new GameObject(name) { tag = tag };
		gameObject.transform.position = position;
		gameObject.transform.localScale = scale;
		if (solid) gameObject.AddComponent<Collider>();
		if (parent != null) gameObject.transform.parent = parent.transform;
		return gameObject;
	}

	/// <summary>
	/// The GameObject constructor adds the object to Engine.scene; taking the template out again
	/// keeps it from running Start and Update, colliding or being counted, while Instantiate can
	/// still copy it.
	/// </summary>
	static GameObject Prefab(string name) {
		var prefab = new GameObject(name);
		Engine.scene.Remove(prefab);
		return prefab;
	}

	// Missing art: every texture field of a script gets a blank placeholder named after the field.
	static T Blank<T>(T script) {
		// GetFields lists public fields only, and each placeholder is named after its field, so
		// the draws listing shows which texture field was drawn.
		foreach (var field in typeof(T).GetFields()) if (typeof(Texture).IsAssignableFrom(field.FieldType)) field.SetValue(script, new Texture2D { name = field.Name });
		return script;
	}

	static void Title() {
		var title = new GameObject("Title");
		var screen = Blank(title.AddComponent<TitleScreen>());
		screen.nextLevelName = "Level1";
		screen.scaleModifier = 0.5f;
		title.AddComponent<escape>();
	}

	static void Level1() {
		// The explosion and bullet templates stay out of the scene. The one bullet, with speed 15,
		// life 2 and this explosion, is handed to the Bot's gun, the turret and the flying enemy
		// alike.
		var explosion = Prefab("Explosion");
		explosion.AddComponent<ParticleSystem>().duration = 1;
		explosion.AddComponent<particleRemove>();
		var movement = Prefab("Bullet").AddComponent<BulletMovement>();
		(movement.speed, movement.life, movement.explosion) = (15, 2, explosion);
		var bullet = movement.gameObject;

		// The two floors span x -5 to 33 and x 39 to 100, with their tops at y 0, leaving a gap of
		// 6 that the platform partly fills; the walls at x 19 and x 85 stand 6 high.
		Make("Floor", V(14, -0.5f), V(38, 1, 4), "wall", true);
		Make("Floor", V(69.5f, -0.5f), V(61, 1, 4), "wall", true);
		Make("Wall", V(19, 3), V(1, 6, 4), "wall", true);
		Make("Wall", V(85, 3), V(1, 6, 4), "wall", true);
		// A large, thin collider in the z = 0 plane covers 400 by 200 around x 40, so rays from
		// the camera meet it wherever the mouse points.
		Make("MousePlane", V(40, 0), V(400, 200, 0.2f), "mousePlane", true).layer = 8;
		var mouseCube = Make("MouseCube", V(2, 0), One * 0.3f);
		mouseCube.AddComponent<MouseController>().mouseCube = mouseCube;

		// At unit scale and y 0.5, Bit's box rests with its bottom on the floor top at y 0. Its
		// Rigidbody and Collider let Physics.Step apply gravity and push it out of walls.
		var bit = Make("Bit", V(0, 0.5f), One, "Player", true);
		bit.AddComponent<Rigidbody>();
		bit.AddComponent<Animation>();
		// The walk and jump sound objects are children of Bit, so they move with it.
		var control = bit.AddComponent<bitControl>();
		(control.bit, control.height, control.walkSpeed, control.deceleration, control.jumpForce, control.jumpDelay) = (bit, 0.6f, 5, 0.8f, 400, 0.5f);
		(control.walkSound = Make("WalkSound", V(0, 0.5f), One, parent: bit)).AddComponent<AudioSource>();
		(control.jumpSound = Make("JumpSound", V(0, 0.5f), One, parent: bit)).AddComponent<AudioSource>();

		var bot = Make("Bot", V(2, 0.5f), One, "Player", true);
		bot.AddComponent<Rigidbody>();
		bot.AddComponent<AudioSource>();
		// The gun joint is a child of the Bot and has no collider; the mouse cube is shared by the
		// gun and BotFollow.
		var gun = Make("GunJoint", V(2, 0.8f), One * 0.3f, "Player", parent: bot);
		var shooter = gun.AddComponent<BulletInstantiate>();
		(shooter.bullet, shooter.mouseCube) = (bullet, mouseCube);
		var follow = bot.AddComponent<BotFollow>();
		(follow.Bot, follow.gunJoint, follow.mouseSquare, follow.speed) = (bot, gun, mouseCube, 4);
		follow.leftJoint = Make("LeftWheel", V(2, 0.2f, -0.4f), One * 0.4f, parent: bot);
		follow.rightJoint = Make("RightWheel", V(2, 0.2f, 0.4f), One * 0.4f, parent: bot);

		// The MainCamera tag is what Camera.main searches for; at z -15 with no rotation, the
		// camera looks along +z across the level.
		var camera = Make("Main Camera", V(1, 2.5f, -15), One, "MainCamera");
		camera.AddComponent<Camera>();
		var view = camera.AddComponent<averageCam>();
		(view.bit, view.bot, view.cam, view.yAdd, view.zoom, view.lag) = (bit, bot, camera, 2, 2, 3);

		// One object carries the level-wide scripts; the fade overlay is a GUITexture on its own
		// object.
		var level = new GameObject("Level");
		Blank(level.AddComponent<HUD>());
		level.AddComponent<PlayerHealth>();
		level.AddComponent<FadeTransition>().overlay = Make("Overlay", One, One).AddComponent<GUITexture>();
		Blank(level.AddComponent<FadeIn>());
		var death = level.AddComponent<DeathReset>();
		(death.Bit, death.Bot, death.floor, death.playerExplosion) = (bit, bot, -10, explosion);
		level.AddComponent<escape>();
		level.AddComponent<skyScale>().sky = Make("Sky", V(40, 10, 40), V(200, 100, 1));

		// The button at x 8 stands just before the laser at x 9.5, a solid, wall-tagged block 4
		// high and 4 deep, and the laser's activateLazer is given the button.
		var press = Make("Button", V(8, 0), One).AddComponent<activateButton>();
		(press.height, press.bit, press.bot) = (0.3f, bit, bot);
		press.button = Make("ButtonTop", V(8, 0.05f), V(1, 0.1f, 1), parent: press.gameObject);
		var gate = Make("Laser", V(9.5f, 2), V(0.2f, 4, 4), "wall", true).AddComponent<activateLazer>();
		(gate.button, gate.buttonDelay) = (press.gameObject, 1);

		// The two pads sit at x 15 and x 23, on either side of the wall at x 19, and each names
		// the other as its destination.
		var near = Make("Teleport", V(15, -0.1f), V(1, 0.2f, 2), solid: true);
		var far = Make("Teleport", V(23, -0.1f), V(1, 0.2f, 2), solid: true);
		near.AddComponent<AudioSource>();
		far.AddComponent<AudioSource>();
		near.AddComponent<teleportCube>().destination = far;
		far.AddComponent<teleportCube>().destination = near;

		// Spanning x 33 to 38, the platform sits in the floor gap; it has no Rigidbody, so
		// Physics.Step treats it as an obstacle and never moves it.
		var platform = Make("Platform", V(35.5f, -0.25f), V(5, 0.5f, 4), solid: true).AddComponent<movingPlatform>();
		(platform.velx, platform.xtimeChange) = (0.45f, 120);

		var turret = Make("Turret", V(45, 1), V(1, 2, 2), "enemy", true);
		var ai = turret.AddComponent<TurretAI>();
		(ai.Bit, ai.Bot, ai.turretToBase, ai.bullet, ai.speed, ai.range, ai.rateOfFire) = (bit, bot, V(0, 1), bullet, 5, 10, 1);
		ai.TurretBase = Make("TurretBase", V(45, 0.5f), One, parent: turret);
		ai.Core = Make("Core", V(45, 1.5f), One * 0.5f, parent: turret);
		ai.TurretGun = Make("TurretGun", V(45, 1.5f), One * 0.5f, parent: turret);
		ai.Gun = Make("Gun", V(45, 1.5f), One * 0.3f, parent: ai.TurretGun);
		Enemy(turret, 3, explosion);

		var pad = Make("BouncePad", V(50, -0.1f), V(1, 0.2f, 2), solid: true);
		pad.AddComponent<AudioSource>();
		pad.AddComponent<ButtonControl>().bounceForce = 480;

		// Unlike the turret, the BadGuy has a Rigidbody, so gravity and wall pushes apply to it.
		var badGuy = Make("BadGuy", V(65, 3), One, "enemy", true);
		badGuy.AddComponent<Rigidbody>();
		var flyer = badGuy.AddComponent<badGuyControl>();
		(flyer.badGuy, flyer.bit, flyer.bot, flyer.trackingDist, flyer.bullet, flyer.range, flyer.gunLag) = (badGuy, bit, bot, 10, bullet, 6, 1.5f);
		Enemy(badGuy, 2, explosion);

		// The exit names Title as the level that follows this one.
		var exit = Make("Exit", V(80, 1), One).AddComponent<ToNextLevel>();
		(exit.Bit, exit.Bot, exit.nextLevel, exit.distance) = (bit, bot, "Title", 3);
	}

	/// <summary>
	/// The health script sits on the enemy itself and names that same object as its parent.
	/// </summary>
	static void Enemy(GameObject enemy, int health, GameObject explosion) {
		var life = enemy.AddComponent<EnemyHealth>();
		(life.health, life.parent, life.explosion) = (health, enemy, explosion);
	}
}
