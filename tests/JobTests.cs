/*
 * Each fact starts from Play's constructor, which points the preferences at a new empty temp file,
 * sets a French UI culture, captures the console and starts the program at the menu. The tests
 * then drive the game with Tap, Escape, Room and Engine.Run or Engine.Frame. They check three
 * things: the captured log, the names of the live objects in Engine.Objects, and the stored
 * preferences. Restart keeps the preferences file, which is how a test checks that a choice
 * outlives a restart. Play's Dispose fails any test whose log contains "Exception".
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test for each job of shared/JOBS.md, played from the start command's first scene.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void Start_plays_the_welcome_shows_the_menu_in_the_language_and_loads_the_ads()
	{
		// The expected text joins the two cues with a newline, so the welcome cue must come
		// directly after the menu music in the log.
		Assert.Contains("sound: Music/HappyKids\nsound: Sounds/English/stage-welcome", Printed);
		Assert.True(Shown("title-English"));
		Assert.False(Shown("title-German"));
		Assert.Equal("Play", Text("label"));
		// With the fr-FR culture and nothing stored, English is first and German second, in
		// Engine.Objects order.
		Assert.Equal(new[] { "English", "German" }, Engine.Objects.Select(go => go.GetComponent<LanguageObject>()).Where(l => l != null).Select(l => l.language));
		Assert.Contains("ads: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID loaded", Printed);
		Assert.Contains("ads: banner YOUR_BANNER_AD_UNIT_ID loaded\nads: banner YOUR_BANNER_AD_UNIT_ID shown", Printed);
	}

	[Fact]
	public void Choosing_the_other_language_switches_the_strings_and_is_picked_at_the_next_start()
	{
		// The second Language(Clone) is the language on offer, German, and one tap switches the
		// strings, the title sprite and the stored language.
		Tap("Language(Clone)", 2);
		Assert.Equal("German", Constants.language);
		Assert.Equal(Constants.STRING_GE_HIDDEN_DESC, Constants.HIDDEN_DESC);
		Assert.Equal("Spilen", Text("label"));
		Assert.True(Shown("title-German"));
		Assert.False(Shown("title-English"));
		Assert.Equal("German", Prefs.GetLanguage());

		// Tapping the same item again keeps German chosen and its frame shown, so a repeated
		// choice changes nothing.
		Tap("Language(Clone)", 2);
		Assert.True(Find("Language(Clone)", 2).GetComponent<LanguageObject>().frameSprite.gameObject.activeSelf);
		Assert.Equal("German", Constants.language);

		// The preferences file survives Restart, so German is now the first language item and the
		// label starts in German.
		Restart();
		Assert.Equal("German", Find("Language(Clone)", 1).GetComponent<LanguageObject>().language);
		Assert.Equal("Spilen", Text("label"));
	}

	[Fact]
	public void Rating_opens_the_store_page_and_hides_the_button_for_good()
	{
		Tap("Rate");
		Assert.Contains("open url: market://details?id=" + TrackedBundleVersion.bundleIdentifier, Printed);
		Assert.False(Shown("Rate"));
		// The button is still gone after Restart, which shows that the rating is stored in the
		// preferences.
		Restart();
		Assert.False(Shown("Rate"));
	}

	[Fact]
	public void The_room_list_shows_five_rooms_and_opens_the_tapped_one()
	{
		Tap("Play");
		// Names and pictures are read in Engine.Objects order, which must match the room order 1
		// to 5.
		Assert.Equal(new[] { "1. Bedroom", "2. Living room", "3. random", "4. scene4", "5. scene5" }, Engine.Objects.Where(go => go.name == "name").Select(go => go.GetComponent<UILabel>().text));
		Assert.Equal(new[] { "scene_1", "scene_2", "scene_3", "scene_4", "scene_5" }, Engine.Objects.Where(go => go.name == "picture").Select(go => go.GetComponent<UISprite>().spriteName));
		Assert.Equal("Choose a Room", Text("title"));
		Assert.Contains("sound: Sounds/English/stage-level", Printed);
		// Back returns to the menu, so Room(3) can tap Play again from there.
		Tap("back");
		Room(3);
		Assert.Equal("Level3", Engine.scene);

		Restart();
		Tap("Play");
		// Escape steps back one screen: from the room list to the menu, and from the menu it sets
		// Engine.quit.
		Escape();
		Assert.Equal("MenuScene", Engine.scene);
		Tap("Play");
		Tap("back");
		Assert.Equal("MenuScene", Engine.scene);
		Escape();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Finding_the_hidden_items_scores_them_one_by_one_and_wins()
	{
		Room(1);
		// Names are sorted because the carousel's order isn't asserted, but the positions are, in
		// steps of 150 from 0.
		Assert.Equal(new[] { "ball", "book", "teddy" }, Level.carouselScript.carouselItems.Select(e => e.GetComponent<CarouselItem>().itemGameObject.name).OrderBy(n => n));
		Assert.Equal(new[] { 0f, 150f, 300f }, Level.carouselScript.carouselItems.Select(e => e.transform.localPosition.x));
		// The lamp is on screen but isn't one of the items to find, so tapping it leaves the count
		// at 3.
		Tap("lamp");
		Assert.Equal(3, Level.itemsList.Count);

		GameObject ball = Find("ball");
		Tap(ball);
		Assert.Equal(2, Level.itemsList.Count);
		Assert.Contains("sound: Music/GamePoint", Printed);
		// The found item grows past 1.6 within 0.4 s. About 1.5 s later it is gone and its
		// carousel image has faded to alpha 0.
		Engine.Run(0.4f);
		Assert.True(ball.transform.localScale.x > 1.6f);
		Engine.Run(1.5f);
		Assert.False(Shown("ball"));
		Assert.Equal(0, Engine.Objects.Single(go => go.name == "image" && go.GetComponent<SpriteRenderer>().sprite.name == "ball").renderer.material.color.a);
		Assert.Equal("59", Text("timer"));

		Tap("book");
		Tap("teddy");
		// One more second after the last item lets the win screen with "cleared" appear.
		Engine.Run(1);
		Assert.True(Shown("cleared"));
	}

	[Fact]
	public void When_time_runs_out_the_stage_screen_shows_the_loss_and_its_buttons_work()
	{
		Room(1);
		// Running 61 s outlasts the room's clock, so the loss cues and the "failed" screen follow.
		Engine.Run(61);
		Assert.Contains("sound: Sounds/English/lose", Printed);
		Assert.Contains("sound: Music/GameOver", Printed);
		Assert.True(Shown("failed"));
		Assert.False(Shown("cleared"));
		Assert.False(Shown("next"));
		Assert.Equal("sadGrandMother", Find("grandmother").GetComponent<UISprite>().spriteName);
		// After the loss, tapping an item no longer scores it.
		Tap("ball");
		Assert.Equal(3, Level.itemsList.Count);

		// Each button is tried from a fresh loss. The loop reopens room 1 if the last button left
		// it, zeroes levelTime and runs a second so the loss screen shows. "retry" stays in
		// Level1, while "home" and "exit" go to LevelPackScene.
		foreach (string button in new[] { "retry", "home", "exit" }) {
			if (Engine.scene != "Level1") {
				Tap("overlay", 1);
			}
			Level.levelTime = 0;
			Engine.Run(1);
			Tap(button);
			Assert.Equal(button == "retry" ? "Level1" : "LevelPackScene", Engine.scene);
		}
	}

	[Fact]
	public void A_win_stores_progress_and_the_next_room_loads_by_itself()
	{
		Room(1);
		foreach (string item in new[] { "ball", "book", "teddy" }) {
			Tap(item);
		}
		Engine.Run(1);
		Assert.Contains("sound: Sounds/English/win", Printed);
		Assert.Contains("sound: Music/Winner", Printed);
		Assert.True(Shown("cleared"));
		Assert.Equal("happyGrandmother", Find("grandmother").GetComponent<UISprite>().spriteName);
		Assert.False(Shown("next"));
		// Winning room 1 stores 1 as the current level and opens level 1. "next" stays hidden
		// because the next room loads by itself after 1.5 s.
		Assert.Equal(1, Prefs.GetCurrentLevel());
		Assert.True(Prefs.IsLevelOpened(1));
		Engine.Run(1.5f);
		Assert.Equal("Level2", Engine.scene);
	}

	[Fact]
	public void A_hint_pulses_an_item_three_times_and_without_a_budget_hints_come_by_time()
	{
		Room(1);
		Tap("hint");
		Assert.Equal("2", Text("hints"));
		// The hinted item is the only listed one carrying an iTween, so Single also proves that
		// just one item pulses.
		GameObject item = Level.itemsList.Single(i => i.GetComponent<iTween>() != null);
		int pulses = 0;
		float last = item.transform.localScale.x;
		// A pulse is counted at each peak, when the scale falls after having passed 1.69. Over 250
		// frames there must be exactly three, and the scale ends back at 1 to 3 decimals.
		for (int frame = 0; frame < 250; frame++, Engine.Frame()) {
			float scale = item.transform.localScale.x;
			pulses += scale < last && last > 1.69f ? 1 : 0;
			last = scale;
		}
		Assert.Equal(3, pulses);
		Assert.Equal(1, item.transform.localScale.x, 3);

		// Opening level 1 lets the second overlay enter room 2, which has no hint button.
		Prefs.OpenLevel(1);
		Escape();
		Tap("overlay", 2);
		Assert.False(Shown("hint"));
		Engine.Run(4);
		// The tap restarts the idle wait: no item pulses in the 4 s after it, but one does within
		// 5.2 s.
		Tap("apple1");
		Engine.Run(4);
		Assert.DoesNotContain(Level.itemsList, i => i.GetComponent<iTween>() != null);
		Engine.Run(1.2f);
		Assert.Contains(Level.itemsList, i => i.GetComponent<iTween>() != null);
	}

	[Fact]
	public void Counting_raises_the_counter_and_speaks_each_number()
	{
		Room(2);
		Assert.Contains("sound: Sounds/English/stage-countable", Printed);
		Assert.Equal("0", Text("counter"));
		Assert.Equal("apple", Find("counterPicture").GetComponent<UISprite>().spriteName);
		Assert.Equal(Constants.STRING_EN_COUNT_DESC, Find("Countable(Clone)").GetComponent<CountableScript>().gameTitle.text);
		for (int i = 1; i <= 10; i++) {
			Tap("apple" + i);
			Assert.Equal(i.ToString(), Text("counter"));
			// Every tap must end the log with that number's cue followed by the point sound, so
			// the cues come in order.
			Assert.EndsWith("sound: Sounds/English/numbers/" + i + "\nsound: Music/GamePoint\n", Printed);
		}
		Engine.Run(1);
		Assert.True(Shown("cleared"));
	}

	[Fact]
	public void The_random_room_lays_the_items_out_in_rows_from_the_top_left()
	{
		Room(3);
		GameObject[] items = GameObject.FindGameObjectsWithTag("gameItem");
		// Grouped by height, top row first, the rows hold 4, 4 and 1 items. The leftmost, highest
		// item sits at (-5, 4), and every rotation lies within 0 to 49 degrees.
		Assert.Equal(new[] { 4, 4, 1 }, items.GroupBy(i => i.transform.position.y).OrderByDescending(g => g.Key).Select(g => g.Count()));
		Assert.Equal(new Vector2(-5, 4), (Vector2)items.OrderBy(i => i.transform.position.x).ThenByDescending(i => i.transform.position.y).First().transform.position);
		Assert.All(items, i => Assert.InRange(i.transform.eulerAngles.z, 0, 49));
		Assert.Equal(new[] { "doll", "kite", "train" }, Level.itemsList.Select(i => i.name).OrderBy(n => n));
		Tap("kite");
		Assert.Equal(2, Level.itemsList.Count);
	}

	[Fact]
	public void The_colour_room_prompts_in_order_and_takes_only_its_colour()
	{
		Room(4);
		Engine.Run(1);
		// The log lines are taken from the "find" cue onwards. Substring(22) strips "sound:
		// Sounds/English/", which is 22 characters, leaving the cue order find, number, colour,
		// items.
		Assert.Equal(new[] { "find", "numbers/10", "colors/red", "items" }, Printed.Split('\n').SkipWhile(l => l != "sound: Sounds/English/find").Where(l => l.StartsWith("sound: Sounds/English/")).Select(l => l.Substring(22)));
		// The whale isn't red, so the colour counter stays at 0.
		Tap("whale");
		Assert.Equal("0", Text("colorCounter"));
		string[] red = { "strawberry", "cherry", "tomato", "heart", "rose", "hat", "ladybird", "lips", "firetruck", "chilli" };
		for (int i = 0; i < red.Length; i++) {
			Tap(red[i]);
			Assert.Equal((i + 1).ToString(), Text("colorCounter"));
		}
		Engine.Run(1);
		Assert.True(Shown("cleared"));
	}

	[Fact]
	public void Memory_cards_open_say_their_picture_and_vanish_in_pairs_until_the_win()
	{
		Room(5);
		var cards = Engine.Objects.Select(go => go.GetComponent<CardScript>()).Where(c => c != null).ToList();
		// The cards form three pairs, two per itemId.
		Assert.Equal(new[] { 2, 2, 2 }, cards.GroupBy(c => c.itemId).Select(g => g.Count()));
		while (cards.Count > 0) {
			CardScript card = cards[0];
			CardScript pair = cards.Single(c => c != card && c.itemId == card.itemId);
			Tap(card.gameObject);
			// After 0.3 s the opened card's back is transparent, its picture is opaque and the
			// picture's name has just been spoken.
			Engine.Run(0.3f);
			Assert.Equal(0, card.renderer.material.color.a);
			Assert.Equal(1, card.itemGameObject.renderer.material.color.a);
			Assert.EndsWith("sound: Sounds/English/names/" + card.itemGameObject.name + "\n", Printed);
			Tap(pair.gameObject);
			Engine.Run(0.3f);
			// A matched pair leaves Engine.Objects within 0.3 s of the second tap.
			Assert.DoesNotContain(card.gameObject, Engine.Objects);
			Assert.DoesNotContain(pair.gameObject, Engine.Objects);
			cards.Remove(card);
			cards.Remove(pair);
		}
		Engine.Run(1);
		Assert.True(Shown("cleared"));
	}

	[Fact]
	public void The_close_button_and_escape_leave_a_room_with_the_menu_music()
	{
		Room(2);
		Tap("close");
		Assert.Equal("LevelPackScene", Engine.scene);
		// The menu music starts before the scene change is logged, and the room list's cue follows
		// it.
		Assert.EndsWith("sound: Music/HappyKids\nscene: LevelPackScene\nsound: Sounds/English/stage-level\n", Printed);
		// This reopens room 2, which Room(2) unlocked, and Escape then leaves it for the room list
		// with the music still playing.
		Tap("overlay", 2);
		Escape();
		Assert.Equal("LevelPackScene", Engine.scene);
		Assert.True(GameObject.Find("musicObject").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void The_viewport_camera_follows_its_edges_each_frame()
	{
		Tap("Play");
		Camera camera = Find("Viewport Camera").GetComponent<Camera>();
		// The rect and the size come from the edge markers. Moving topLeft and running one frame
		// must update them: x goes from 0.1625 to 0.33125 and the size from 0.6 to 0.7.
		Assert.Equal(0.1625f, camera.rect.x, 4);
		Assert.Equal(0.2f, camera.rect.y, 4);
		Assert.Equal(0.675f, camera.rect.width, 4);
		Assert.Equal(0.6f, camera.orthographicSize, 4);
		Find("topLeft").transform.position = new Vector3(-3, 4);
		Engine.Frame();
		Assert.Equal(0.33125f, camera.rect.x, 4);
		Assert.Equal(0.7f, camera.orthographicSize, 4);
	}

	[Fact]
	public void Timers_fire_as_the_frames_advance_and_obey_their_controls()
	{
		// The script is only a host whose frames advance the timers given to AddUpdateable.
		var host = new GameObject("timers").AddComponent<StageClearedScript>();
		int loops = 0, shots = 0;
		var loop = new Util.Timer(0.5f, true);
		var shot = new Util.Timer(0.5f);
		loop.completeTimerHandler += () => loops++;
		shot.completeTimerHandler += () => shots++;
		host.AddUpdateable(loop);
		host.AddUpdateable(shot);
		// In 1.6 s the looping 0.5 s timer fires 3 times, while the one-shot fires once and stops
		// running.
		Engine.Run(1.6f);
		Assert.Equal((3, 1), (loops, shots));
		Assert.False(shot.isRunning());
		// After reset, the loop doesn't fire on the next frame.
		loop.reset();
		Engine.Frame();
		Assert.Equal(3, loops);

		loop.pause();
		shot.reset();
		shot.start();
		// The paused loop stays at 3, and the restarted one-shot fires between 0.4 s and 0.6 s.
		Engine.Run(0.4f);
		Assert.Equal((3, 1), (loops, shots));
		Engine.Run(0.2f);
		Assert.Equal((3, 2), (loops, shots));

		shot.reset();
		shot.start();
		// setCompleted makes the running one-shot fire on the very next frame.
		shot.setCompleted();
		Engine.Frame();
		Assert.Equal(3, shots);

		Room(1);
		loop.start();
		Level.AddUpdateable(loop);
		// After Dispose the loop is stopped, and starting it again and running a second still
		// leaves loops at 3.
		loop.Dispose(Level);
		Assert.False(loop.isRunning());
		loop.start();
		Engine.Run(1);
		Assert.Equal(3, loops);
	}

	[Fact]
	public void Reports_print_the_screen_and_the_events_and_facebook_starts_once()
	{
		Room(1);
		Engine.Run(61);
		Tap("retry");
		foreach (string item in new[] { "ball", "book", "teddy" }) {
			Tap(item);
		}
		Engine.Run(1);
		// The level screen is reported twice, once for the first try and once after retry. The
		// loss, retry and win events carry their own labels.
		Assert.Equal(2, Printed.Split("analytics: screen Level Screen 1 (version 1.0.8)").Length - 1);
		Assert.Contains("analytics: event category=1 action=Lose label=3 value=1", Printed);
		Assert.Contains("analytics: event category=1 action=Retry label=- value=1", Printed);
		Assert.Contains("analytics: event category=1 action=Win label=60 value=1", Printed);
		// The Facebook setup appears once, although the level was played twice.
		Assert.Equal(1, Printed.Split("facebook: initialised\nfacebook: app event ActivatedApp").Length - 1);
	}
}
