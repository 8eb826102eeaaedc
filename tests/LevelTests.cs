/*
 * Level-flow scripts are tested in small scenes built with the Scene helpers, mostly by reading
 * what they leave in shared statics: the recorded GUI.draws, FadeTransition.state,
 * ToNextLevel.NEXTLEVEL, PlayerHealth.BITBOTHEALTH and Application.loadedLevelName. Every level a
 * test loads is first registered in Engine.levels, because Engine.Load runs the builder stored
 * under that name. Several tests set these statics themselves before running frames, since the
 * values carry over between frames and levels.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class LevelTests {
	[Fact]
	public void TitleBlinksThenAnyKeyOrTheTimerFadesToBlackAndLoadsTheNextLevel() {
		// One pass leaves the title by pressing space and the other by its 1.87 s timer; both must
		// fade out and then load Next.
		foreach (var timed in new[] { false, true }) {
			New();
			Engine.levels["Next"] = () => { };
			var title = Add<TitleScreen>("Title");
			title.nextLevelName = "Next";
			title.timerNext = timed;
			title.timer = 1.87f;
			Run(2);
			Assert.Equal(0.99f, GUI.draws[2].color.a, 3);
			// 2 + 110 = 112 frames is 1.867 s, so the timed pass reaches 1.87 s only in the next
			// frame, the same frame in which the other pass presses space.
			Run(110);
			Assert.InRange(GUI.draws[2].color.a, 0.05f, 0.2f);
			Run(1, timed ? [] : ["space"]);
			Run(90);
			Assert.InRange(GUI.draws[^1].color.a, 0.85f, 0.95f);
			// After 90 frames of fading the old level is still loaded; the load comes within the
			// next 20 frames.
			Assert.Equal("Test", Application.loadedLevelName);
			Run(20);
			Assert.Equal("Next", Application.loadedLevelName);
		}
	}

	[Fact]
	public void EscapeHidesTheCursorAndQuits() {
		New();
		Add<escape>("Escape");
		Run(1);
		// One frame hides the cursor without quitting; holding escape then sets Engine.quit.
		Assert.False(Screen.showCursor || Engine.quit);
		Run(1, "escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LevelFadesInFromBlack() {
		New();
		Add<FadeIn>("FadeIn");
		Run(1);
		// The first draw covers the whole 1920 by 1080 screen with no texture, at full alpha.
		Assert.Equal((new Rect(0, 0, 1920, 1080), (Texture)null, new Color(1, 1, 1, 1)), GUI.draws[0]);
		Run(60);
		// Alpha falls from 1 to 0.5 over the next 60 frames, about 0.5 per second.
		Assert.Equal(0.5f, GUI.draws[0].color.a, 2);
	}

	static GUITexture Overlay() => Add<FadeTransition>("Fade").overlay = Add<GUITexture>("Overlay");

	[Fact]
	public void TransitionFadesOutThenLoadsTheNextLevelOrReloads() {
		int built = 0;
		// The builder counts its runs, so a reload can be told apart from staying on the same
		// scene.
		Engine.levels["Fading"] = () => { built++; Overlay(); };
		Engine.levels["Next"] = () => { };
		New();
		Engine.Load("Fading");
		FadeTransition.state = 0;
		// In state 0 the overlay alpha starts at 0.8 and drops by 1/120 per frame, which is 0.5
		// per second at 60 frames per second.
		Run(1);
		var overlay = Engine.scene[1].GetComponent<GUITexture>();
		Assert.Equal(0.8f - 1 / 120f, overlay.color.a, 4);
		Run(100);
		Assert.Equal((1, 0f), (FadeTransition.state, overlay.color.a));
		// State 3 rebuilds the current level, so built reaches 2, and the fresh scene starts in
		// state 0.
		FadeTransition.state = 3;
		Run(100);
		Assert.Equal((2, "Fading", 0), (built, Application.loadedLevelName, FadeTransition.state));
		// State 2 loads the level named in the static ToNextLevel.NEXTLEVEL.
		FadeTransition.state = 2;
		ToNextLevel.NEXTLEVEL = "Next";
		Run(5);
		Assert.Equal("Next", Application.loadedLevelName);
	}

	[Fact]
	public void BitAndBotAtTheExitLeadToTheNextLevel() {
		New();
		Engine.levels["Next"] = () => { };
		Overlay();
		var exit = Add<ToNextLevel>("Exit", 10);
		exit.Bit = Make("Bit");
		exit.Bot = Make("Bot", 1);
		exit.nextLevel = "Next";
		exit.distance = 2;
		// After 79 steps of 0.1, Bit is at about 7.9 and Bot at about 8.9, which are 2.1 and 1.1
		// from the exit at x 10, so Bit is still outside the distance of 2.
		for (int i = 0; i < 79; i++) {
			exit.Bit.transform.position += V(0.1f, 0);
			exit.Bot.transform.position += V(0.1f, 0);
			Run(1);
		}
		Assert.NotEqual(2, FadeTransition.state);
		// Another 0.5 brings Bit to about 1.6 from the exit, so with both players inside, the exit
		// sets state 2.
		exit.Bit.transform.position += V(0.5f, 0);
		Run(1);
		Assert.Equal(2, FadeTransition.state);
		Run(100);
		Assert.Equal("Next", Application.loadedLevelName);
	}

	[Fact]
	public void FallingOrLosingAllHealthRestarts() {
		New();
		var death = Add<DeathReset>("Death");
		death.Bit = Make("Bit");
		death.Bot = Make("Bot");
		death.floor = -10;
		death.playerExplosion = Prefab("Boom");
		// Each player alone at y -11, below the floor of -10, sets state 3; the last pass, with
		// both back at y 0, checks that state 1 is left alone.
		foreach (var player in new[] { death.Bit, death.Bot, null }) {
			FadeTransition.state = 1;
			Run(1);
			Assert.Equal(1, FadeTransition.state);
			if (player == null) break;
			player.transform.position = V(0, -11);
			Run(1);
			Assert.Equal(3, FadeTransition.state);
			player.transform.position = V(0, 0);
		}
		// Zero health also sets state 3 and leaves two explosion copies.
		PlayerHealth.BITBOTHEALTH = 0;
		Run(3);
		Assert.Equal(3, FadeTransition.state);
		Assert.Equal(2, Count("Boom(Clone)"));
	}

	[Fact]
	public void HealthIsFullAtLevelStart() {
		New();
		// A leftover low value is reset to 100 in the first frame.
		PlayerHealth.BITBOTHEALTH = 5;
		Add<PlayerHealth>("Health");
		Run(1);
		Assert.Equal(100, PlayerHealth.BITBOTHEALTH);
	}

	[Fact]
	public void HudShowsHealthPointsAndTheCrosshairScaledToTheScreen() {
		New();
		var hud = Add<HUD>("HUD");
		(hud.HealthPointG, hud.HealthPointY, hud.HealthPointR) = (new Texture2D { name = "G" }, new Texture2D { name = "Y" }, new Texture2D { name = "R" });
		hud.crossHairSquare = new Texture2D { name = "+" };
		Input.mousePosition = V(100, 200);
		string Points() => string.Concat(GUI.draws.Select(d => d.texture?.name).Where(n => n?.Length == 1 && n != "+"));
		Rect Crosshair() => GUI.draws.First(d => d.texture?.name == "+").rect;
		Run(1);
		// At 100 health, 20 green points are drawn, one per 5 health; at 50 there are ten yellow
		// points and at 25 five red ones.
		Assert.Equal(new string('G', 20), Points());
		// The 85 px crosshair is centred on the mouse, with y flipped to count from the top: 1080
		// - 200 = 880.
		Assert.Equal(new Rect(100 - 42.5f, 880 - 42.5f, 85, 85), Crosshair());
		Assert.Equal(102, GUI.draws[^6].rect.x);
		Run(1, "mouse0");
		Assert.Equal(112, GUI.draws[^6].rect.x);
		PlayerHealth.BITBOTHEALTH = 50;
		Run(1);
		Assert.Equal(new string('Y', 10), Points());
		PlayerHealth.BITBOTHEALTH = 25;
		Screen.width = 960;
		Screen.height = 540;
		Run(1);
		Assert.Equal(new string('R', 5), Points());
		// Halving the screen to 960 by 540 halves the crosshair to 42.5.
		Assert.Equal(42.5f, Crosshair().width);
	}
}
