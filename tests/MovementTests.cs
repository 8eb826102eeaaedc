/*
 * Plays short scripted scenes for each gameplay component and checks positions, velocities,
 * facing, animation names and sound state after set numbers of 1/60 s frames. Each test calls New
 * first, builds its objects with Make or Add and wires the component's fields by hand. It then
 * alternates Run with assertions, so the expected values depend on the frame counts between them.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class MovementTests {
	/// <summary>
	/// Returns the world x of the local forward axis, so 1 or -1 after rounding means facing +x or
	/// -x.
	/// </summary>
	static float Facing(Component component) => component.transform.TransformDirection(Vector3.forward).x;

	[Fact]
	public void RightClickDrivesBotToTheMouseCube() {
		New();
		Make("Floor", 0, -1, solid: true, width: 100);
		var follow = Make("Bot", 0, 0, "Player", body: true).AddComponent<BotFollow>();
		var sound = follow.gameObject.AddComponent<AudioSource>();
		follow.Bot = follow.gameObject;
		(follow.gunJoint = Make("Gun")).transform.parent = follow.transform;
		(follow.mouseSquare, follow.leftJoint, follow.rightJoint) = (Make("MouseCube", 3, 2), Make("LeftWheel"), Make("RightWheel"));
		follow.speed = 4;
		Run(10);
		var aim = follow.gunJoint.transform.rotation;
		// Without the right mouse button the bot stays at x 0, silent and facing +x.
		Assert.Equal((0f, 0f, 1f), (At(follow).x, sound.volume, MathF.Round(Facing(follow), 3)));
		Run(1, "mouse1");
		// The target is taken at the click: moving the cube to -5 afterwards does not change it,
		// since the bot still ends near x 3.
		follow.mouseSquare.transform.position = V(-5, 0);
		Run(20);
		// After 21 frames the drive sound is at 0.3 and the bot has covered 1.4 toward the target,
		// and the gun and left wheel must also have turned.
		Assert.Equal((0.3f, 1.4f, -1f), (sound.volume, MathF.Round(At(follow).x, 2), MathF.Round(Facing(follow), 3)));
		Assert.NotEqual(aim, follow.gunJoint.transform.rotation);
		Assert.NotEqual(Quaternion.identity, follow.leftJoint.transform.rotation);
		Run(40);
		Assert.InRange(At(follow).x, 2.9f, 3.1f);
		// On arrival both the horizontal velocity and the sound drop to 0.
		Assert.Equal((0f, 0f), (follow.rigidbody.velocity.x, sound.volume));
	}

	[Fact]
	public void BitWalksAndJumpsOnlyFromTheGroundAfterTheJumpDelay() {
		New();
		Make("Floor", 0, -1, solid: true, width: 100);
		var bit = Make("Bit", 0, 3, "Player", body: true).AddComponent<bitControl>();
		var body = bit.rigidbody;
		bit.gameObject.AddComponent<Animation>();
		(bit.bit, bit.height, bit.walkSpeed, bit.deceleration, bit.jumpForce, bit.jumpDelay) = (bit.gameObject, 0.6f, 5, 0.5f, 240, 1);
		(bit.walkSound = Make("Walk")).AddComponent<AudioSource>();
		(bit.jumpSound = Make("Jump")).AddComponent<AudioSource>();
		Run(1);
		// Started at y 3, the bit is still falling on frame 2, so space must not jump: velocity
		// stays downward and Fall plays.
		Run(1, "space");
		Assert.Equal((true, "Fall"), (body.velocity.y < 0, bit.animation.playing));
		Run(60);
		Run(10, "d");
		Assert.Equal((5f, 1f, "Walk", 0.3f), (body.velocity.x, MathF.Round(Facing(bit), 3), bit.animation.playing, bit.walkSound.audio.volume));
		Run(10, "left");
		Assert.Equal((-5f, -1f), (body.velocity.x, MathF.Round(Facing(bit), 3)));
		Run(1);
		// One frame after the key is released, the speed is scaled by deceleration 0.5, from -5 to
		// -2.5, and walking stops.
		Assert.Equal((-2.5f, "Idle", 0f), (body.velocity.x, bit.animation.playing, bit.walkSound.audio.volume));
		Run(1, "up");
		// A jump sets vertical speed to 4, and one frame of gravity removes 9.81/60, about 0.16.
		Assert.Equal(4 - 9.81f / 60, body.velocity.y, 2);
		Assert.True(bit.jumpSound.audio.isPlaying);
		Run(20);
		Assert.Equal("Jump", bit.animation.playing);
		Run(30);
		// Only 51 frames have passed since the jump, under the 1 s jumpDelay, so w is ignored
		// while grounded; after 10 more frames the delay is over and space jumps.
		Run(1, "w");
		Assert.Equal((0f, 0f), (MathF.Round(At(bit).y, 2), MathF.Max(body.velocity.y, 0)));
		Run(10);
		Assert.Equal("Idle", bit.animation.playing);
		Run(1, "space");
		Assert.True(body.velocity.y > 3);
	}

	[Fact]
	public void BouncePadPushesBodiesUpAndSoundsUnlessTheyAreWalls() {
		foreach (var tag in new[] { "Player", "wall" }) {
			New();
			var sound = Make("Pad", 0, 0, solid: true).AddComponent<AudioSource>();
			sound.gameObject.AddComponent<ButtonControl>().bounceForce = 600;
			var body = Make("Body", 0, 1.2f, tag, body: true).rigidbody;
			Run(20);
			// Both tags are pushed above 8 upward within 20 frames; only the non-wall body starts
			// the pad's sound.
			Assert.Equal((true, tag != "wall"), (body.velocity.y > 8, sound.isPlaying));
		}
	}

	[Fact]
	public void PlatformTurnsBackAndCarriesItsRider() {
		New();
		var platform = Make("Platform", 0, 0, solid: true, width: 4, height: 0.5f).AddComponent<movingPlatform>();
		(platform.velx, platform.xtimeChange) = (6, 10);
		var bit = Make("Bit", 0, 0.75f, body: true);
		Run(10);
		Assert.Same(platform.transform, bit.transform.parent);
		// At velx 6 the platform moves 6 × 10/60 = 1 in 10 frames; the rider, starting at 0, ends
		// at 0.9 and keeps that 0.1 offset when the platform turns back to 0.
		Assert.Equal((1f, 0.9f), (MathF.Round(At(platform).x, 3), MathF.Round(At(bit.transform).x, 3)));
		Run(10);
		Assert.Equal((0f, -0.1f), (MathF.Round(At(platform).x, 3), MathF.Round(At(bit.transform).x, 3)));
		bit.transform.position = V(0, 10);
		Run(1);
		// Lifted 10 above the platform, the rider is unparented after one frame.
		Assert.Null(bit.transform.parent);
	}

	[Fact]
	public void SkyScalesWithTheAspectRatio() {
		New();
		var sky = Add<skyScale>("Scaler").sky = Make("Sky", width: 2);
		Run(1);
		// With width 2 and a 1920×1080 screen, the expected scale is 2 × 1.778 / 1.7317073, about
		// 2.053.
		Assert.Equal(2 * (1920 / 1080f) / 1.7317073f, sky.transform.localScale.x, 4);
		Screen.width = 1080;
		Run(1);
		// At 1080 wide the aspect is 1, so the expected scale becomes 2 × 0.77 = 1.54.
		Assert.Equal(2 * 0.77f, sky.transform.localScale.x, 4);
	}

	[Fact]
	public void TeleportersSendBitAndBotToThePairedCubeOnlyOnce() {
		New();
		var near = Make("Near", 0, 0, solid: true, height: 0.2f).AddComponent<teleportCube>();
		var far = Make("Far", 10, 0, solid: true, height: 0.2f).AddComponent<teleportCube>();
		(near.destination, far.destination) = (far.gameObject, near.gameObject);
		var (nearSound, farSound) = (near.gameObject.AddComponent<AudioSource>(), far.gameObject.AddComponent<AudioSource>());
		var players = new[] { Make("Bit", 0, 0.65f, body: true), Make("Bot", 0, 0.65f, body: true) };
		Run(30);
		// After 30 frames standing on the far cube, both players are still at x 10, so arriving
		// does not send them straight back; only the sending cube's sound plays.
		Assert.All(players, p => Assert.Equal(10, At(p.transform).x));
		Assert.Equal((true, false), (nearSound.isPlaying, farSound.isPlaying));
		foreach (var player in players) player.transform.position = V(10, 3);
		// Dropped onto the far cube, they are sent back to x 0.
		Run(60);
		Assert.All(players, p => Assert.Equal(0, At(p.transform).x));
		Assert.True(farSound.isPlaying);
	}

	/// <summary>
	/// The bot is parked at x -20, away from the top at y 1, so only the given bit presses the
	/// button until a test moves the bot.
	/// </summary>
	static activateButton Button(GameObject bit) {
		var button = Add<activateButton>("Button");
		(button.button, button.height, button.bit, button.bot) = (Make("Top", 0, 1), 0.3f, bit, Make("Bot", -20));
		return button;
	}

	[Fact]
	public void FloorButtonSinksWhileBitOrBotIsNear() {
		New();
		var button = Button(Make("Bit", 2.9f));
		Run(20);
		// x 2.9 counts as near: hit is set and the top sinks to 0.65; at 3.1 the button is
		// released and the top rises back to 1.
		Assert.Equal((true, 0.65f), (button.hit, MathF.Round(At(button.button.transform).y, 3)));
		button.bit.transform.position = V(3.1f, 0);
		Run(20);
		Assert.Equal((false, 1f), (button.hit, MathF.Round(At(button.button.transform).y, 1)));
		button.bot.transform.position = V(0, 0);
		Run(1);
		Assert.True(button.hit);
	}

	[Fact]
	public void LaserGateIsOffWhileHeldOrFlipsOncePerPressWithToggle() {
		foreach (var toggle in new[] { false, true }) {
			New();
			var bit = Make("Bit", 10);
			var button = Button(bit);
			var laser = Add<activateLazer>("Laser", 5, 2);
			(laser.button, laser.toggle, laser.buttonDelay) = (button.gameObject, toggle, 0.5f);
			// Puts the bit on the button (x 0) or away (x 10), runs the frames and returns the
			// laser's y: 2 means on, and -498 means moved 500 down, off.
			float Press(bool down, int frames) {
				bit.transform.position = V(down ? 0 : 10, 0);
				Run(frames);
				return At(laser).y;
			}
			Assert.Equal(2, Press(false, 1));
			Assert.Equal(-498, Press(true, 1));
			// The release and re-press span 26 frames, under the 0.5 s buttonDelay of 30 frames,
			// so a toggling laser must not flip back yet.
			Press(false, 5);
			Assert.Equal(-498, Press(true, 20));
			// On release, a held-mode laser returns to 2 and a toggle stays off; the next press
			// flips the toggle back on while held mode goes off again.
			Assert.Equal(toggle ? -498 : 2, Press(false, 40));
			Assert.Equal(toggle ? 2 : -498, Press(true, 1));
		}
	}

	[Fact]
	public void CameraFollowsTheMidpointAndPullsBack() {
		New();
		var cam = Add<averageCam>("Camera");
		cam.cam = cam.gameObject;
		cam.transform.position = V(0, 0, -10);
		(cam.bit, cam.bot, cam.yAdd, cam.zAdd, cam.zoom, cam.lag) = (Make("Bit"), Make("Bot", 4), 1, 2, 2, 6);
		Run(1);
		// With lag 6 at 1/60 s, the camera moves a tenth of the way toward the midpoint (2, 0)
		// plus yAdd 1, giving (0.2, 0.1); lag 60 closes the gap in one frame.
		Assert.Equal(V(0.2f, 0.1f, -10).ToString(), At(cam).ToString());
		cam.lag = 60;
		Run(1);
		Assert.Equal(V(2, 1, -10), At(cam));
		cam.bot.transform.position = V(0, 6);
		Run(1);
		// With the bot at y 6 the target is (0, 4), and the camera pulls back to z -11.
		Assert.Equal(V(0, 4, -11), At(cam));
	}
}
