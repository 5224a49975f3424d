/*
 * Plays player-side features through the host's commands: feeding dragons, player info and
 * renaming, upgrades, obstacle clearing, levelling up, save and quit keys, closing panels and
 * dragon movement. Each test uses its own save folder, and several check persistence by saving
 * with key S and restarting on the same folder. Worked numbers start from the seed of 1000 silver,
 * 20 gold and 60 food.
 */
using System.Linq;
using Xunit;

/// <summary>Jobs 12 to 20, driven through the host's commands as a user plays them.</summary>
public class PlayerJobTests
{
	[Fact]
	public void FeedingCostsFoodByLevelAndFiveFeedsLevelUp()
	{
		var play = new Play();
		string screen = play.Do("tap [0,-6]", "click btnDragon(Clone)", "show");
		Assert.Contains("text PanelFeed/txtNameDragon: Ember", screen);
		Assert.Contains("text PanelFeed/txtFeedUnit: 1", screen);
		// At one food a feed, five feeds take food from 60 to 55 and raise Ember to level 2, where
		// a feed costs 4.
		screen = play.Do("click Feed", "click Feed", "click Feed", "click Feed", "click Feed", "wait 1", "show");
		Assert.Contains("text PanelFeed/txtLevelDragon: 2", screen);
		Assert.Contains("text PanelFeed/txtFeedUnit: 4", screen);
		Assert.Contains("text PanelFeed/txtTotalTao: 55", screen);
		screen = play.Do("click btnExit", "tap [0,-6]", "click btnDragon(Clone)#2", "click Feed", "click Feed", "show");
		// Blaze (level 5) eats 50 a feed: the second is refused with 5 left.
		Assert.Contains("text PanelFeed/txtTotalTao: 5", screen);
		Assert.Contains("button PanelFeed/btnFeed [Feed] (cannot be pressed)", screen);
		play.Do("click btnExit", "key S");
		// The restart loads and saves again into the same folder, so the checked file holds values
		// that went through a load and a save.
		play.Restart().Do("key S");
		var dragons = play.Saved("UserData.xml").Element("Habitat").Element("habitat1").Elements("Dragon").ToList();
		Assert.Equal("2", dragons[0].Attribute("level").Value);
		Assert.Equal("5", dragons[1].Attribute("level").Value);
		// Blaze keeps level 5, and the percent from its one accepted feed is read back as 0.4.
		Assert.Equal("0.4", dragons[1].Attribute("percent").Value);
	}

	[Fact]
	public void PlayerInfoShowsNeedsAndRenames()
	{
		var play = new Play();
		string screen = play.Do("click btnExp", "show");
		Assert.Contains("text Panel/PanelInfo/NameBox/txtName: Name: Player", screen);
		Assert.Contains("text Panel/PanelInfo/txtLevel: Level: 1", screen);
		Assert.Contains("text Panel/PanelInfo/txtExp: 0/30", screen);
		// Dragons and habitats are shown as count over the limit for level 1.
		Assert.Contains("text Panel/PanelInfo/txtDragons: Dragons    2/2", screen);
		Assert.Contains("text Panel/PanelInfo/txtHabitats: Habitats  1/1", screen);
		screen = play.Do("click Change", "type inputName Dragon Lord", "click OK", "show");
		Assert.Contains("text Panel/PanelInfo/NameBox/txtName: Name: Dragon Lord", screen);
		// An empty name is not taken, so the previous name stays.
		screen = play.Do("click Change", "type inputName", "click OK", "show");
		Assert.Contains("text Panel/PanelInfo/NameBox/txtName: Name: Dragon Lord", screen);
		play.Do("key S");
		Assert.Contains("Name: Dragon Lord", play.Restart().Do("click btnExp", "show"));
	}

	[Fact]
	public void UpgradeShowsTheUpgradeAndCancelCloses()
	{
		var play = new Play();
		string screen = play.Do("tap [-4,0]", "click Upgrade", "show");
		Assert.Contains("text Panel/PanelUpgrade/txtNameItem: Big Farm", screen);
		Assert.Contains("text Panel/PanelUpgrade/txtPrice: 300", screen);
		Assert.Contains("picture Panel/PanelUpgrade/img: building8", screen);
		Assert.DoesNotContain("Panel/", play.Do("click Cancel", "show"));
		// The upgrade panel names the next item for each kind: the farm becomes Big Farm and the
		// fire habitat becomes Storm Habitat.
		Assert.Contains("text Panel/PanelUpgrade/txtNameItem: Storm Habitat", play.Do("tap [0,-6]", "click Upgrade", "show"));
		// The upgraded farm is not offered in the market's building tab.
		Assert.DoesNotContain("Big Farm", play.Do("click Cancel", "click Market", "click btnBuilding", "show"));
	}

	[Fact]
	public void ClearingAnObstaclePaysRunsACountdownAndRemovesIt()
	{
		var play = new Play();
		// A clear priced above the silver held shows its button as not pressable.
		Assert.Contains("button SelectItem/Buttons/btnClear [Clear -5000] (cannot be pressed)", play.Do("tap [6,6]", "show"));
		// The second Clear finds no button, because a clear already started removes the strip's
		// buttons.
		string screen = play.Do("tap [-6,6]", "click Clear", "click Clear", "key S", "show");
		Assert.Contains("no button Clear", screen);
		// Clearing the seeded obstacle costs 100, taking silver from 1000 to 900.
		Assert.Contains("text Header/txtBac: 900", screen);
		Assert.Contains("item [-6,6] other1 (Other) tile -6,6 picture other1; countdown", screen);
		Assert.Equal("", Screen.Strip(screen));
		play = play.Restart();
		Assert.Contains("item [-6,6] other1 (Other) tile -6,6 picture other1; countdown", play.Show());
		// After 180 seconds the countdown has ended; tapping removes the obstacle, and the wait
		// lets the removal finish before saving.
		play.Do("wait 180", "tap [-6,6]", "wait 2", "key S");
		Assert.DoesNotContain("[-6,6]", play.Show());
		Assert.Null(play.Saved("UserData.xml").Element("Other").Element("other1"));
		Assert.Equal("5", play.Saved("User.xml").Element("User").Attribute("exp").Value);
	}

	[Fact]
	public void ReachingTheLevelsExpRaisesTheLevelAndPaysTheBonus()
	{
		var play = new Play();
		// Six flower beds at 5 exp each make 30 exp, the level 1 target.
		for (int i = 0; i < 6; i++)
			play.Do("click Market", "click btnDecor", "click Flower Bed 50", "click Buy", "click Done", "tap 5 5");
		string screen = play.Do("wait 2", "key S", "show");
		Assert.Contains("text Header/txtLevel: 2", screen);
		Assert.Contains("text Panel/PanelInfo/txtExp: 0/100", screen);
		Assert.Contains("text Panel/PanelInfo/txtDragons: Dragons    2/3", screen);
		var user = play.Saved("User.xml").Element("User");
		// 1000 less 6 × 50 leaves 700, so 2700 means the level gives 2000 silver; gold goes from
		// 20 to 25.
		Assert.Equal("2700", user.Attribute("bac").Value);
		Assert.Equal("25", user.Attribute("vang").Value);
	}

	[Fact]
	public void KeyAWritesTheCoinsAndEscapeSavesAndQuits()
	{
		var play = new Play();
		play.Do("wait 5", "key A");
		// After five seconds the habitat holds between 10 and 20 coins, written to the save by key
		// A.
		Assert.InRange(float.Parse(play.Saved("UserData.xml").Element("Habitat").Element("habitat1").Attribute("coin").Value), 10, 20);
		// Key names are case sensitive: lowercase s is not a known key.
		Assert.Contains("no key s", play.Do("key s"));
		play.Do("tap [-6,6]", "click Clear", "key Escape");
		Assert.True(play.Game.Quit);
		Assert.Equal("900", play.Saved("User.xml").Element("User").Attribute("bac").Value);
		// Escape saves before quitting, so the paid clear and its start time are in the files.
		Assert.NotNull(play.Saved("UserData.xml").Element("Other").Element("other1").Attribute("timestart"));
	}

	[Fact]
	public void EachPanelClosesBackToTheView()
	{
		var play = new Play();
		Assert.DoesNotContain("Panel", play.Do("click btnExp", "click backdrop", "show"));
		Assert.DoesNotContain("Panel", play.Do("click btnExp", "click btnExit", "show"));
		Assert.DoesNotContain("Panel", play.Do("tap [-4,0]", "click Plant", "click btnExit", "show"));
		Assert.DoesNotContain("Panel", play.Do("tap [0,4]", "click Info", "click btnExit", "show"));
		Assert.DoesNotContain("PanelFeed", play.Do("tap [0,-6]", "click btnDragon(Clone)", "click btnExit", "show"));
		// With the buy dialog open over the market, the rest of the market cannot be clicked.
		Assert.Contains("button Storm Dragon 5 is covered", play.Do("click Market", "click Fire Dragon 300", "click Storm Dragon 5"));
		string screen = play.Do("click btnExit", "show");
		Assert.DoesNotContain("BuyItem", screen);
		Assert.Contains("button Market/btnExit", screen);
		screen = play.Do("click btnExit", "show");
		Assert.DoesNotContain("Market/", screen);
		Assert.Contains("button Main/btnMarket", screen);
		Assert.Equal(StateGame.View, MainMenuManager.Instance.state);
	}

	[Fact]
	public void DragonsWalkAndFlyInALoop()
	{
		var play = new Play();
		var seen = new System.Collections.Generic.HashSet<string>();
		var places = new System.Collections.Generic.HashSet<float>();
		DragonCtrl dragon = InitMap.Instance.GetComponentInChildren<DragonCtrl>();
		for (int i = 0; i < 20; i++)
		{
			foreach (string line in play.Do("wait 0.5", "show").Split('\n').Where(l => l.StartsWith("dragon dragon1 in [0,-6]")))
				seen.Add(line.Split(' ').Last());
			// The sum of x and y serves as one number per position, so more than five distinct
			// values show that the dragon moves.
			places.Add(dragon.transform.localPosition.x + dragon.transform.localPosition.y);
		}
		Assert.Equal(new[] { "fly", "walk" }, seen.OrderBy(s => s));
		Assert.True(places.Count > 5);
	}
}
