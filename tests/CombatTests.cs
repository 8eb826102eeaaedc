/*
 * Combat scripts are driven through small scenes built with the helpers imported from Scene; each
 * test runs frames, then checks positions, bullet counts, health values and explosion copies.
 * Bullet makes a template with speed 12, life 5 and a Boom explosion. Fire copies that template to
 * the shooter's position, points it at a target in the x-y plane and records the shooter as its
 * parent. Bullets finds every shot in the scene by its BulletMovement component, and Aim reads the
 * x part of a shot's forward direction.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class CombatTests {
	static GameObject Bullet() {
		var movement = Prefab("Bullet").AddComponent<BulletMovement>();
		movement.speed = 12;
		movement.life = 5;
		movement.explosion = Prefab("Boom");
		return movement.gameObject;
	}

	static GameObject Fire(GameObject from, float x, float y = 0) {
		var shot = (GameObject)UnityEngine.Object.Instantiate(Bullet(), At(from.transform), Quaternion.identity);
		shot.transform.LookAt(V(x, y));
		shot.GetComponent<BulletMovement>().parent = from;
		return shot;
	}

	static GameObject[] Bullets() => Engine.scene.Where(g => g.GetComponent<BulletMovement>() != null).ToArray();

	/// <summary>
	/// An aim of 1 points straight along +x and -1 straight along -x.
	/// </summary>
	static float Aim(GameObject shot) => shot.transform.TransformDirection(Vector3.forward).x;

	[Fact]
	public void MouseCubeGoesWhereTheMouseRayMeetsTheMousePlane() {
		New();
		Add<Camera>("Camera", 0, 0).tag = "MainCamera";
		Engine.scene[0].transform.position = V(0, 0, -10);
		Make("Wall", 0, 0, "wall", true);
		Make("MousePlane", 0, 0, "mousePlane", true, width: 100, height: 100).layer = 8;
		var cube = Add<MouseController>("MouseCube");
		cube.mouseCube = cube.gameObject;
		// The screen centre sends the ray straight along +z from the camera at z -10.
		Input.mousePosition = V(960, 540);
		Run(1);
		Assert.Equal(V(0, 0, -0.5f), At(cube));
		// At the top right corner the ray leans up by tan 30° and across by that times 16/9; it
		// travels 9.5 along z to reach z -0.5, so y is about 5.48 and x about 9.75.
		Input.mousePosition = V(1920, 1080);
		Run(1);
		Assert.Equal(9.5f * MathF.Tan(MathF.PI / 6), At(cube).y, 3);
		Assert.Equal(At(cube).y * 16 / 9, At(cube).x, 3);
	}

	[Fact]
	public void LeftClickFiresABulletFromTheGunTowardTheMouseCube() {
		New();
		var shooter = Add<BulletInstantiate>("Gun", 0, 1);
		shooter.bullet = Bullet();
		(shooter.mouseCube = Make("MouseCube")).transform.position = V(3, 5, 5);
		// No button is held, so nothing fires; GetMouseButtonDown(0) looks for the key name
		// mouse0.
		Run(1);
		Assert.Empty(Bullets());
		Run(1, "mouse0");
		var shot = Assert.Single(Bullets());
		Assert.Same(shooter.gameObject, shot.GetComponent<BulletMovement>().parent);
		// 0.6 is 3/5: the aim is 3 across and 4 up from the gun to the cube, and the cube's z of 5
		// does not enter it.
		Assert.Equal(0.6f, Aim(shot), 3);
	}

	[Fact]
	public void BulletsHurtTheOtherSideOnlyAndExplodeAtWallsOrTheEndOfLife() {
		New();
		var health = Make("Enemy", 3, 0, "enemy", true).AddComponent<EnemyHealth>();
		health.health = 3;
		Make("Bit", -3, 0, "Player", true);
		Make("Wall", 0, 5, "wall", true);
		var gun = Make("Gun", 0, 0, "Player");
		var turret = Make("Turret", 0, 0, "enemy");
		var shot = Fire(gun, 10);
		var up = Fire(gun, 0, 10);
		// At speed 12 a shot moves 0.2 per 1/60 s frame, so after 5 frames it is at x 1.
		Run(5);
		Assert.Equal(1, At(shot.transform).x, 3);
		// After 18 frames the right-going shot has travelled 3.6 toward the enemy at x 3, while
		// the upward shot, at y 3.6, is still short of the wall at y 5.
		Run(13);
		Assert.Equal((2, false, 1, 3.6f), (health.health, Engine.scene.Contains(shot), Count("Boom(Clone)"), MathF.Round(At(up.transform).y, 3)));
		Run(1);
		Assert.Equal(2, Count("Boom(Clone)"));
		// These shots head toward their own side: the turret fires at the enemy and the gun fires
		// past Bit, and neither shot changes any health.
		Fire(turret, 10);
		Fire(gun, -10);
		Run(30);
		Assert.Equal((2, 100, 2), (health.health, PlayerHealth.BITBOTHEALTH, Bullets().Length));
		PlayerHealth.BITBOTHEALTH = 5;
		// Two turret shots at Bit take the player health from 5 to 0, and each leaves an
		// explosion.
		Fire(turret, -10);
		Fire(turret, -10);
		Run(20);
		Assert.Equal((0, 4, 2), (PlayerHealth.BITBOTHEALTH, Count("Boom(Clone)"), Bullets().Length));
		// A life of 5 s is 300 frames; the two shots still flying were fired 30 + 20 + 260 = 310
		// frames ago, so both have ended and exploded by now.
		Run(5 * 60 - 40);
		Assert.Equal((0, 6), (Bullets().Length, Count("Boom(Clone)")));
	}

	[Fact]
	public void EnemyAtNoHealthExplodesWithAllItsParts() {
		New();
		var health = Add<EnemyHealth>("Part");
		health.parent = Make("Enemy");
		health.transform.parent = health.parent.transform;
		health.explosion = Prefab("Boom");
		health.health = 1;
		Run(1);
		// Part and its Enemy parent are in the scene; the Boom template is not.
		Assert.Equal(2, Engine.scene.Count);
		health.health = 0;
		Run(1);
		// Removing the parent also removes its child Part, leaving only the explosion copy.
		Assert.Equal("Boom(Clone)", Assert.Single(Engine.scene).name);
	}

	[Fact]
	public void TurretFiresAtTheNearerPlayerWhileInRange() {
		New();
		var ai = Add<TurretAI>("Turret");
		GameObject Part(string name, float y = 0) {
			var part = Make(name, 0, y);
			part.transform.parent = ai.transform;
			return part;
		}
		(ai.TurretBase, ai.Core, ai.TurretGun, ai.Gun) = (Part("TurretBase", -1), Part("Core"), Part("TurretGun"), Part("Gun"));
		// With the base at y -1, a turretToBase of (0, 2) puts the core and the gun at y 1.
		ai.turretToBase = V(0, 2);
		(ai.Bit, ai.Bot) = (Make("Bit", 5), Make("Bot", -3));
		ai.bullet = Bullet();
		ai.range = 10;
		ai.rateOfFire = 0.5f;
		// Bot at x -3 is nearer than Bit at x 5, so the first shot goes left.
		Run(1);
		Assert.Equal((V(0, 1), V(0, 1)), (At(ai.Core.transform), At(ai.TurretGun.transform)));
		var shot = Assert.Single(Bullets());
		Assert.Same(ai.gameObject, shot.GetComponent<BulletMovement>().parent);
		Assert.True(Aim(shot) < -0.9f);
		// At a rateOfFire of 0.5, 35 more frames add one shot, not two.
		Run(35);
		Assert.Equal(2, Bullets().Length);
		// Moving Bot to x -11 puts it outside the range of 10, so Bit at x 5 becomes the target
		// and the next shot goes right.
		ai.Bot.transform.position = V(-11, 0);
		Run(30);
		Assert.True(Aim(Bullets()[2]) > 0.9f);
		// With both players beyond 10, 60 frames add no shot.
		ai.Bit.transform.position = V(11, 0);
		Run(60);
		Assert.Equal(3, Bullets().Length);
	}

	[Fact]
	public void FlyingEnemyTracksAndShootsOncePerGunLag() {
		New();
		var control = Make("BadGuy", 0, 0, "enemy", body: true).AddComponent<badGuyControl>();
		control.badGuy = control.gameObject;
		control.bit = Make("Bit", 4, 0, body: true);
		Make("Floor", 4, -1, solid: true);
		control.bot = Make("Bot", 100, 0, body: true);
		// Bit at x 4 is within the tracking distance of 5, while Bot at x 100 is far outside it;
		// the floor keeps Bit from falling.
		control.trackingDist = 5;
		control.bullet = Bullet();
		control.range = 20;
		control.gunLag = 1;
		Run(30);
		Assert.True(At(control).x > 0.1f && At(control).y > 0.1f);
		Assert.Same(control.gameObject, Assert.Single(Bullets()).GetComponent<BulletMovement>().parent);
		// With a gunLag of 1, 70 frames in all give two shots.
		Run(40);
		Assert.Equal(2, Bullets().Length);
	}

	[Fact]
	public void ExplosionIsRemovedWhenItsParticlesHaveFinished() {
		New();
		var explosion = Add<particleRemove>("Boom").gameObject;
		explosion.AddComponent<ParticleSystem>().duration = 0.5f;
		// The 0.5 s duration is 30 frames, so the explosion is still there after 25 frames and
		// gone after 35.
		Run(25);
		Assert.Equal(1, Count("Boom"));
		Run(10);
		Assert.Equal(0, Count("Boom"));
	}
}
