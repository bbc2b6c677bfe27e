/*
 * Tests the single rules and edge cases under the jobs: ad pacing, progress limits, the language
 * choice, the hint budget, memory mismatches, locked rooms and the item quota. Each fact builds on
 * Play's fresh start at the menu and calls scene scripts directly where no tap reaches the case.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
	[Fact]
	public void An_interstitial_shows_on_the_first_call_then_on_every_second()
	{
		var ads = new AdManager();
		ads.RequestInterstitial();
		// Select is lazy, so the five calls run while Assert.Equal enumerates the results. Each
		// call checks only the log text it added.
		var shown = Enumerable.Range(0, 5).Select(call => {
			int before = Printed.Length;
			ads.ShowInterstitialAd();
			return Printed.Substring(before).Contains("shown");
		});
		Assert.Equal(new[] { true, false, true, false, true }, shown);
	}

	[Fact]
	public void A_win_advances_progress_only_below_the_room_count_and_not_on_a_replay()
	{
		Room(1);
		// With stored progress 3, winning room 1 is a replay and doesn't lower it, yet the next
		// room still loads after 1.6 s.
		Prefs.SetCurrentLevel(3);
		Level.YouWin();
		Assert.Equal(3, Prefs.GetCurrentLevel());
		Engine.Run(1.6f);
		Assert.Equal("Level2", Engine.scene);

		// Now in room 2 with progress 2, a win raises the progress to 3.
		Prefs.SetCurrentLevel(2);
		Level.YouWin();
		Assert.Equal(3, Prefs.GetCurrentLevel());

		// In room 5 with progress 5, a win leaves it at 5 and returns to the room list instead of
		// loading a next room.
		Prefs.OpenLevel(4);
		Escape();
		Tap("overlay", 5);
		Prefs.SetCurrentLevel(5);
		Level.YouWin();
		Assert.Equal(5, Prefs.GetCurrentLevel());
		Engine.Run(1.6f);
		Assert.Equal("LevelPackScene", Engine.scene);
	}

	[Theory]
	[InlineData(null, "de-DE", "German", "English")]
	[InlineData(null, "fr-FR", "English", "German")]
	[InlineData("English", "fr-FR", "English", "German")]
	[InlineData("English", "de-DE", "English", "German")]
	[InlineData("German", "en-US", "German", "English")]
	[InlineData("German", "de-DE", "German", "English")]
	public void The_menu_selects_the_stored_or_system_language_and_offers_the_other(string stored, string culture, string selected, string offered)
	{
		if (stored != null) {
			Prefs.SetLanguage(stored);
		}
		// The culture is set before Restart because the menu picks the language as it starts. A
		// stored language wins over the culture, and without one only de-DE selects German.
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		Restart();
		var items = Engine.Objects.Select(go => go.GetComponent<LanguageObject>()).Where(l => l != null).ToList();
		Assert.Equal(new[] { selected, offered }, items.Select(l => l.language));
		Assert.Equal(new[] { true, false }, items.Select(l => l.frameSprite.gameObject.activeSelf));
		Assert.Equal(selected, Constants.language);
	}

	[Fact]
	public void The_hint_button_spends_its_budget_then_does_nothing()
	{
		Room(1);
		for (int hint = 2; hint >= 0; hint--) {
			Tap("hint");
			Assert.Equal(hint.ToString(), Text("hints"));
			// Each wait lets the running pulse finish before the next tap, so the label counts 2,
			// 1, 0.
			Engine.Run(4);
		}
		// A tap with the budget at 0 keeps it at 0 and starts no pulse.
		Tap("hint");
		Assert.Equal(0, Level.hintsCount);
		Assert.Equal("0", Text("hints"));
		Assert.DoesNotContain(Level.itemsList, i => i.GetComponent<iTween>() != null);
	}

	[Fact]
	public void A_memory_mismatch_closes_both_cards_and_a_card_never_matches_itself()
	{
		Room(5);
		var cards = Engine.Objects.Select(go => go.GetComponent<CardScript>()).Where(c => c != null).ToList();
		CardScript first = cards[0];
		CardScript other = cards.First(c => c.itemId != first.itemId);
		Tap(first.gameObject);
		Engine.Run(0.3f);
		Tap(other.gameObject);
		// After a mismatch both cards close: the back is opaque again and the picture is
		// transparent.
		Engine.Run(0.5f);
		Assert.All(new[] { first, other }, c => Assert.Equal(CardScript.State.STATE_CLOSED, c.itemState));
		Assert.Equal(1, first.renderer.material.color.a);
		Assert.Equal(0, first.itemGameObject.renderer.material.color.a);

		Tap(first.gameObject);
		Engine.Run(0.3f);
		// Checking the only open card against itself leaves it open and adds nothing to
		// winCounter.
		Find("MemoryGame").GetComponent<MemoryGame>().CheckItem(first.gameObject);
		Assert.Equal(CardScript.State.STATE_OPENED, first.itemState);
		Assert.Equal(0, Find("MemoryGame").GetComponent<MemoryGame>().winCounter);
	}

	[Fact]
	public void A_room_stays_locked_until_the_one_before_it_is_won()
	{
		Tap("Play");
		LevelPickerItemScript picker = Find("LevelPicker(Clone)", 2).GetComponent<LevelPickerItemScript>();
		Assert.False(Find("LevelPicker(Clone)", 1).GetComponent<LevelPickerItemScript>().lockedBg.gameObject.activeSelf);
		Assert.True(picker.lockedBg.gameObject.activeSelf);
		Assert.True(picker.lockedImage.gameObject.activeSelf);
		// The second room is locked, so tapping it stays on the room list.
		Tap("overlay", 2);
		Assert.Equal("LevelPackScene", Engine.scene);

		Tap("overlay", 1);
		// Winning room 1 unlocks room 2 for the same tap.
		Level.YouWin();
		Escape();
		Tap("overlay", 2);
		Assert.Equal("Level2", Engine.scene);
	}

	[Fact]
	public void Items_to_find_are_capped_get_colliders_and_only_unlisted_hidden_ones_go()
	{
		Room(1);
		Assert.Equal(3, Level.itemsList.Count);
		Assert.All(Level.itemsList, i => Assert.NotNull(i.GetComponent<BoxCollider2D>()));
		Assert.True(Shown("lamp"));
		Assert.Null(Find("lamp").GetComponent<BoxCollider2D>());

		Escape();
		// The tap has no frame after it, so itemsCount is changed before the frame that runs, and
		// the list is capped at 2.
		Engine.Tap(Find("overlay", 1));
		Level.itemsCount = 2;
		Engine.Frame();
		Assert.Equal(2, Level.itemsList.Count);

		// A quota that the listed items can't reach, so every item is looked at.
		Escape();
		Engine.Tap(Find("overlay", 1));
		Level.itemsCount = 6;
		// Teddy is hidden but listed, so it stays, while the unlisted hidden clock goes.
		Find("teddy").GetComponent<ItemScript>().hide = true;
		Engine.Frame();
		Assert.False(Shown("clock"));
		Assert.True(Shown("teddy"));
		Assert.Contains(Find("teddy"), Level.itemsList);
	}
}
