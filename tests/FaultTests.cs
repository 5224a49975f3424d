/*
 * Regression tests that play the game through a Play session. Each test builds a new Play and
 * feeds it command strings through Do, such as taps on tiles or objects, clicks on named buttons,
 * waits in seconds, key presses, drags and show. It then checks either the printed screen text or
 * the game's static state: MainMenuManager.ListItem, HeaderManager, DataManager.docUserData and
 * InitMap.Instance. Saved files are read back with Saved after a "key S" command. Restart followed
 * by Show checks what a later session shows.
 */
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>The faults that stopped jobs: each test fails without its mend.</summary>
public class FaultTests
{
	[Fact]
	public void BuyingAnEggPlacesItInTheNestOnce()
	{
		var play = new Play();
		string screen = play.Do("tap [4,0]", "click Add Egg", "click Fire Dragon 300", "click Buy", "show");
		Assert.DoesNotContain("error", screen);
		// Right after buying, the egg sits in the nest at [4,0] with a countdown, and the nest's
		// picture is marked translucent.
		Assert.Contains("item [4,0] building6 (Building) tile 4,0 picture building6 translucent; egg(Clone) e1; countdown", screen);
		// Buying the egg takes 300 of the starting 1000 bac, leaving 700.
		// ASecondQuickBuyIsNotTaken shows the same start: a 50 bed leaves 950.
		Assert.Contains("text Header/txtBac: 700", screen);
		Assert.Contains("button SelectItem/Buttons/btnDone", screen);
		// Another dragon waits until every nest is empty.
		Assert.Contains("button Market/BuyItem/Dialog/btnBuy [Buy] (cannot be pressed)", play.Do("click Done", "tap 5 5", "click Market", "click Fire Dragon 300", "show"));
	}

	[Fact]
	public void ClosingTheFeedPanelKeepsOneIncomeAndOneCollectButton()
	{
		var play = new Play();
		play.Do("tap [0,-6]", "click btnDragon(Clone)", "click btnExit", "click btnExit");
		CellCtrl habitat = MainMenuManager.ListItem.Single(c => c.infoItem.id == "habitat1");
		// Ember earns 6 * 60 / 360 = 1 a second, Blaze (level 5) 10 * 60 / 360.
		Assert.Equal(1 + 600 / 360f, habitat.deltaCoin, 3);
		// Both exits together must leave exactly one complete(Clone) under the habitat. A second
		// exit must not add another. The income check above rounds both sides to three decimals, 1
		// + 1.667 = 2.667.
		Assert.Equal(1, habitat.transform.children.Count(t => t.name == "complete(Clone)"));
	}

	[Fact]
	public void LevelUpNeedsTheHabitats()
	{
		new Play();
		HeaderManager.exp = HeaderManager.totalExp;
		HeaderManager.habitats = 2;
		// Exp is already at totalExp, so only the habitat count changes the answer: 2 refuses the
		// level-up and 1 allows it.
		Assert.False(HeaderManager.Instance.CheckNextLevel());
		HeaderManager.habitats = 1;
		Assert.True(HeaderManager.Instance.CheckNextLevel());
	}

	[Fact]
	public void AMovedItemsFootprintStandsAtItsNewTileOnly()
	{
		var play = new Play();
		play.Do("click Market", "click btnDecor", "click Flower Bed 50", "click Buy", "click Done", "tap 5 5");
		// The bed is selected, moved by a drag of (1, -0.5) and confirmed. The checks below then
		// read its footprint tiles and the save.
		play.Do("tap cell(Clone)", "click Move", "drag cell(Clone) 1 -0.5", "click Done");
		var footprints = InitMap.Instance.ListDisableToaDo.Select(b => (b.toado.x, b.toado.y)).ToList();
		// One footprint tile must stand at (2,-2), and none may be left behind at (0,0).
		Assert.Contains((2, -2), footprints);
		Assert.DoesNotContain((0, 0), footprints);
		play.Do("key S");
		// The last decor1 entry in the save must carry the new y of -2, not the old one.
		Assert.Equal("-2", play.Saved("UserData.xml").Element("Decor").Elements("decor1").Last().Attribute("y").Value);
	}

	[Fact]
	public void FinishPriceFollowsTheCountdown()
	{
		var play = new Play();
		// The dens' nine footprint tiles follow the pointer while it is placed.
		Assert.DoesNotContain("error", play.Do("click Market", "click btnBuilding", "click Breeding Dens 800", "click Buy", "click Done"));
		// 360 s of construction: one vang per started 240 s, plus one.
		Assert.Contains("button SelectItem/Buttons/btnFinish [2 Finish]", play.Do("tap cell(Clone)", "wait 5", "show"));
		// Pressing Finish spends vang: the header then reads 18, and a complete(Clone) button
		// appears on the screen.
		Assert.Contains("text Header/txtVang: 18", play.Do("click Finish", "show"));
		Assert.Contains("button complete(Clone)", play.Show());
	}

	[Fact]
	public void AnEndingCountdownLeavesTheSelection()
	{
		var play = new Play();
		// A plant is started at [-4,0], then [4,0] is selected, and 31 seconds pass while it stays
		// selected.
		play.Do("tap [-4,0]", "click Plant", "click btnPlant1", "tap [4,0]", "wait 31");
		// Move must still act on [4,0], so a countdown ending during the wait does not drop the
		// selection.
		Assert.Contains("move [4,0] to tile 4,0", play.Do("click Move", "show"));
	}

	[Fact]
	public void CompletingTheSelectedItemClosesItsStripAndAFinishedDensShowsMoveAndInfo()
	{
		var play = new Play();
		play.Do("click Market", "click btnBuilding", "click Breeding Dens 800", "click Buy", "click Done");
		// While the dens is under construction, its strip offers Move and Finish. After 361 s,
		// just past the 360 s of building, a tap completes it.
		Assert.Equal("btnMove btnFinish", Screen.Strip(play.Do("tap cell(Clone)", "wait 361", "show")));
		// The completing tap leaves no strip buttons at all.
		Assert.Equal("", Screen.Strip(play.Do("tap cell(Clone)", "show")));
		// Only the next tap selects the finished dens, now with Move and Info in place of Finish.
		Assert.Equal("btnMove btnInfo", Screen.Strip(play.Do("tap cell(Clone)", "show")));
	}

	[Fact]
	public void StripCollectFreesTheMapAndZeroesTheSavedCoin()
	{
		var play = new Play();
		// Coin builds up for 10 s before the habitat's strip Collect is pressed.
		play.Do("wait 10", "key A", "tap [0,-6]", "click Collect");
		// Another item must still be selectable after the collect, so the map is not left blocked.
		Assert.Equal("btnMove btnInfo", Screen.Strip(play.Do("tap [0,4]", "show")));
		play.Do("key S");
		Assert.Equal("0", play.Saved("UserData.xml").Element("Habitat").Element("habitat1").Attribute("coin").Value);
	}

	[Fact]
	public void TheBackdropClosesTheItemInfoToo()
	{
		var play = new Play();
		// Item info is opened and closed with the backdrop, and then a plot is used. The info
		// panel must then be gone from the screen.
		Assert.DoesNotContain("PanelInfoItem", play.Do("tap [0,4]", "click Info", "click backdrop", "tap [-4,0]", "click Plant", "show"));
	}

	[Fact]
	public void StorageButtonShowsEachKindOnceAndHidesIt()
	{
		var play = new Play();
		string screen = play.Do("click btnStorage", "show");
		// Each stored kind shows as one row with its count.
		Assert.Contains("button Main/Storage/content/itemStorage(Clone) [Flower Bed 2]", screen);
		Assert.Contains("button Main/Storage/content/itemStorage(Clone) [Statue 1]", screen);
		// A second click on the storage button hides the panel.
		Assert.DoesNotContain("Main/Storage", play.Do("click btnStorage", "show"));
		screen = play.Do("click btnStorage", "show");
		// Reopening must list exactly the same two rows again, not add copies to the earlier ones.
		Assert.Equal(2, screen.Split('\n').Count(l => l.StartsWith("button Main/Storage/content/itemStorage")));
	}

	[Fact]
	public void ASecondQuickBuyIsNotTaken()
	{
		var play = new Play();
		play.Do("click Market", "click btnDecor", "click Flower Bed 50");
		var buy = MainMenuManager.Instance.go_Market.GetComponent<MarketManager>().go_BuyItem.GetComponent<BuyItemManager>().btnBuy;
		// Buy is pressed twice back to back, and only one purchase may go through: 1000 - 50 = 950
		// bac, with one market item.
		play.Press(buy);
		play.Press(buy);
		play.Do("wait 1");
		Assert.Equal(950, HeaderManager.bac);
		Assert.Equal(1, MainMenuManager.ListItem.Count(c => c.isMarket));
	}

	[Fact]
	public void FeedPressedDuringTheLevelUpWaitIsNotTakenAndLevelTwentyStays()
	{
		var play = new Play();
		// The four Feed clicks are followed by two presses during the level-up wait. Level 2 and
		// 55 total tao must hold afterwards.
		play.Do("tap [0,-6]", "click btnDragon(Clone)", "click Feed", "click Feed", "click Feed", "click Feed");
		var feed = MainMenuManager.Instance.go_PanelFeed.GetComponent<PanelFeedDragon>().btnFeed;
		play.Press(feed);
		play.Press(feed);
		string screen = play.Do("wait 2", "show");
		Assert.Contains("text PanelFeed/txtLevelDragon: 2", screen);
		Assert.Contains("text PanelFeed/txtTotalTao: 55", screen);
		play.Do("click btnExit");
		// A full bar at level 20, the last of the table, keeps the level and is saved.
		var ember = DataManager.docUserData.Root.Element("Habitat").Element("habitat1").Element("Dragon");
		// The dragon is put at level 20, the last of the table, with its bar at 0.8 and 5000 tao
		// to spend. One Feed must then keep level 20 and save a percent of 0.
		ember.SetAttributeValue("level", 20);
		ember.SetAttributeValue("percent", 0.8f);
		HeaderManager.tao = 5000;
		screen = play.Do("tap [0,-6]", "click btnDragon(Clone)", "click Feed", "wait 1", "show");
		Assert.DoesNotContain("error", screen);
		Assert.Contains("text PanelFeed/txtLevelDragon: 20", screen);
		Assert.Equal("0", ember.Attribute("percent").Value);
	}

	[Fact]
	public void AnEggAndACropKeepTheirTimeOnACommaDecimalDevice()
	{
		var culture = CultureInfo.CurrentCulture;
		// The culture uses a comma for decimals and a dot for groups, so times written and read
		// with the current culture would differ from the invariant form.
		var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			var play = new Play();
			play.Do("tap [4,0]", "click Add Egg", "click Fire Dragon 300", "click Buy", "click Done", "tap [-4,0]", "click Plant", "click btnPlant1", "key S");
			string screen = play.Restart().Show();
			// After the restart, the egg and the crop still show a running countdown with a time,
			// so their stored times were read back intact.
			Assert.Contains("item [4,0] building6 (Building) tile 4,0 picture building6; egg(Clone) e1; countdown; progress; txtTime 0:00:", screen);
			Assert.Contains("item [-4,0] building7 (Building) tile -4,0 picture building7; countdown; progress; txtTime 0:00:", screen);
		}
		finally
		{
			// Restored in finally so that a failing assertion does not leave the comma culture on
			// this thread for later tests.
			CultureInfo.CurrentCulture = culture;
		}
	}
}
