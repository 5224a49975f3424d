/*
 * Plays map features through the host's text commands and checks both the printed screen and the
 * XML files that key S writes. Each test builds its own Play on a fresh save folder, so each
 * starts from the seeded map: the nest at [4,0], the farm at [-4,0], the habitat at [0,-6], the
 * flower bed at [0,4] and the obstacle at [-6,6]. Play.Do clears the output first, so each
 * returned string holds only what that call's commands printed.
 */
using System.Linq;
using Xunit;

/// <summary>Jobs 2 to 11, driven through the host's commands as a user plays them.</summary>
public class MapJobTests
{
	[Fact]
	public void SelectingShowsTheButtonsOfTheItemsTypeAndEmptyGroundTheDefaultView()
	{
		var play = new Play();
		// Screen.Strip keeps only the names of the SelectItem/Buttons lines, so each expected
		// string is the whole strip, in order, for the tapped kind of item.
		Assert.Equal("btnMove btnInfo btnAddEgg", Screen.Strip(play.Do("tap [4,0]", "show")));
		Assert.Equal("btnMove btnInfo btnPlant btnUpgrade", Screen.Strip(play.Do("tap [-4,0]", "show")));
		// The habitat strip ends with one btnDragon(Clone) for each of the two seeded dragons.
		Assert.Equal("btnMove btnInfo btnAddEgg btnUpgrade btnCollect btnDragon(Clone) btnDragon(Clone)", Screen.Strip(play.Do("tap [0,-6]", "show")));
		Assert.Equal("btnMove btnInfo", Screen.Strip(play.Do("tap [0,4]", "show")));
		Assert.Equal("btnClear", Screen.Strip(play.Do("tap [-6,6]", "show")));
		// Tile 5 5 holds no item, so the strip is empty and the main view's market button is shown
		// again.
		string screen = play.Do("tap 5 5", "show");
		Assert.Equal("", Screen.Strip(screen));
		Assert.Contains("button Main/btnMarket", screen);
	}

	[Fact]
	public void MovingKeepsAFreeTileAndSendsABlockedOneBack()
	{
		var play = new Play();
		// The drag offset lands the decor on tile 3,1, which the move reports as blocked.
		Assert.Contains("move [0,4] to tile 3,1: blocked", play.Do("tap [0,4]", "click Move", "drag [0,4] 1.5 -0.75", "show"));
		// Done after a blocked move returns the decor to its old tile 0,4 and leaves selection.
		string screen = play.Do("click Done", "show");
		Assert.Contains("item [0,4] decor1 (Decor) tile 0,4", screen);
		Assert.Equal("", Screen.Strip(screen));
		Assert.Contains("button Main/btnMarket", screen);
		Assert.Contains("move [0,4] to tile -2,4: free", play.Do("tap [0,4]", "click Move", "drag [0,4] -1 0", "show"));
		Assert.Contains("item [0,4] decor1 (Decor) tile -2,4", play.Do("click Done", "key S", "show"));
		// The x attribute is read back from the saved file, so this checks that the free move was
		// stored and not just drawn.
		Assert.Equal("-2", play.Saved("UserData.xml").Element("Decor").Element("decor1").Attribute("x").Value);
	}

	[Fact]
	public void InfoShowsNamePictureAndText()
	{
		var play = new Play();
		string screen = play.Do("tap [0,4]", "click Info", "show");
		Assert.Contains("text Panel/PanelInfoItem/txtName: Flower Bed", screen);
		Assert.Contains("picture Panel/PanelInfoItem/img: decor1", screen);
		Assert.Contains("text Panel/PanelInfoItem/txtInfo: Flowers by the path.", screen);
		screen = play.Do("click btnExit", "tap [-4,0]", "click Info", "show");
		Assert.Contains("text Panel/PanelInfoItem/txtName: Farm", screen);
		Assert.Contains("picture Panel/PanelInfoItem/img: building7", screen);
	}

	[Fact]
	public void MarketShowsBalancesTabsAndTheGemFilter()
	{
		var play = new Play();
		string screen = play.Do("click Market", "show");
		// The balances match the seed: 1000 of one currency (bac) and 20 of the other (vang).
		Assert.Contains("text Market/txtBac: 1000", screen);
		Assert.Contains("text Market/txtVang: 20", screen);
		Assert.Contains("button Market/ScrollView/content/itemMarket(Clone) [Fire Dragon 300]", screen);
		Assert.Contains("button Market/ScrollView/content/itemMarket(Clone) [Storm Dragon 5]", screen);
		// The gem 3 filter leaves the dragon whose gems include 3 and hides the fire dragon.
		screen = play.Do("click btnGem3", "show");
		Assert.DoesNotContain("Fire Dragon", screen);
		Assert.Contains("Storm Dragon 5", screen);
		screen = play.Do("click btnHabitats", "show");
		Assert.DoesNotContain("Market/Tab2", screen);
		Assert.Contains("[Fire Habitat 500]", screen);
		Assert.Contains("picture Market/ScrollView/content/itemMarket(Clone)/imgCoin: vang", screen);
		Assert.Contains("[Fire Habitat 500]", play.Do("click btnExpand", "show"));
	}

	[Fact]
	public void BuyingPaysPlacesTheItemAndDoneStartsItsConstruction()
	{
		var play = new Play();
		// The storm habitat's Buy button is shown but cannot be pressed.
		Assert.Contains("button Market/BuyItem/Dialog/btnBuy [Buy] (cannot be pressed)", play.Do("click Market", "click btnHabitats", "click Storm Habitat 30", "show"));
		string screen = play.Do("click btnExit", "click btnDecor", "click Flower Bed 50", "click Buy", "show");
		// A bought item appears as a new cell(Clone) on the first free tile, 0,0, already in move
		// mode.
		Assert.Contains("item cell(Clone) decor1 (Decor) tile 0,0", screen);
		Assert.Contains("move cell(Clone) to tile 0,0", screen);
		play.Do("click Done", "tap 5 5", "key S");
		// 1000 less the flower bed's 50 leaves 950, and the purchase gives 5 exp.
		Assert.Equal("950", play.Saved("User.xml").Element("User").Attribute("bac").Value);
		Assert.Equal("5", play.Saved("User.xml").Element("User").Attribute("exp").Value);
		Assert.Equal("0", play.Saved("UserData.xml").Element("Decor").Elements("decor1").Last().Attribute("y").Value);
		screen = play.Do("click Market", "click btnBuilding", "click Farm 200", "click Buy", "click Done", "wait 1", "show");
		// After one second of waiting, the farm's countdown reads 0:02:5x, so about three minutes
		// of construction remain.
		Assert.Contains("building7 (Building) tile 0,7 picture building7; countdown; progress; txtTime 0:02:5", screen);
		Assert.Contains("thicong(Clone)", screen);
		// 950 less the farm's 200 leaves 750.
		Assert.Contains("text Header/txtBac: 750", screen);
		// The #2 suffix addresses a second cell(Clone), and selecting it names the Flower Bed.
		Assert.Contains("text SelectItem/txtName: Flower Bed", play.Do("tap cell(Clone)#2", "show"));
	}

	[Fact]
	public void FinishedConstructionIsCompletedByATap()
	{
		var play = new Play();
		// Waiting 180 seconds lets the habitat's construction countdown run out.
		play.Do("click Market", "click btnHabitats", "click Fire Habitat 500", "click Buy", "click Done", "tap 5 5", "wait 180");
		Assert.Contains("habitat1 (Habitat) tile 0,0 picture habitat1; thicong(Clone); button complete(Clone)", play.Show());
		// The wait after the tap gives the completion time to run before key S saves.
		play.Do("tap cell(Clone)", "wait 2", "key S");
		var habitat = play.Saved("UserData.xml").Element("Habitat").Elements("habitat1").Last();
		Assert.Equal("true", habitat.Attribute("activate").Value);
		Assert.Equal("5", play.Saved("User.xml").Element("User").Attribute("exp").Value);
		Assert.Contains("item cell(Clone) habitat1 (Habitat) tile 0,0 picture habitat1", play.Show());
	}

	[Fact]
	public void ACropSurvivesARestartAndPaysFoodAndExp()
	{
		var play = new Play();
		// Saving right after planting and then restarting on the same folder checks that the
		// running crop is loaded back with its countdown.
		play.Do("tap [-4,0]", "click Plant", "click btnPlant1", "key S");
		play = play.Restart();
		Assert.Contains("item [-4,0] building7 (Building) tile -4,0 picture building7; countdown", play.Show());
		Assert.Contains("button complete(Clone)", play.Do("wait 31", "show"));
		play.Do("tap [-4,0]", "wait 3", "key S");
		var user = play.Saved("User.xml").Element("User");
		// Food goes from the seeded 60 to 66, and silver ends 30 below the starting 1000.
		Assert.Equal("66", user.Attribute("tao").Value);
		Assert.Equal("5", user.Attribute("exp").Value);
		Assert.Equal("970", user.Attribute("bac").Value);
		// Once the crop is collected, its Action element is gone from the save.
		Assert.Null(play.Saved("UserData.xml").Element("Building").Element("building7").Element("Action"));
	}

	[Fact]
	public void AHatchedEggIsSoldOrPutInAHabitat()
	{
		var play = new Play();
		// The purchase steps are kept in one string so the same egg can be bought and hatched
		// twice; the final tap on the nest opens the ready panel.
		string buy = "tap [4,0]|click Add Egg|click Fire Dragon 300|click Buy|click Done|wait 31|tap [4,0]";
		Assert.Contains("text Panel/PanelReady/txtMsg", play.Do(buy.Split('|').Append("show").ToArray()));
		play.Do("click Sell", "key S");
		// 730 is what is left of 1000 after the egg's 300 is paid and the sale's return is added.
		Assert.Equal("730", play.Saved("User.xml").Element("User").Attribute("bac").Value);
		play.Do(buy.Split('|'));
		string screen = play.Do("click Habitat", "key S", "show");
		// The habitat goes from its two seeded dragons to three, both on screen and in the save.
		Assert.Equal(3, screen.Split('\n').Count(l => l.StartsWith("dragon dragon1 in [0,-6]")));
		Assert.Equal(3, play.Saved("UserData.xml").Element("Habitat").Element("habitat1").Elements("Dragon").Count());
		Assert.Null(play.Saved("UserData.xml").Element("Building").Element("building6").Element("Action"));
	}

	[Fact]
	public void HabitatIncomeIsCollected()
	{
		var play = new Play();
		Assert.DoesNotContain("complete", play.Show());
		// Ten seconds of play are enough for the habitat to show its collect button.
		Assert.Contains("habitat1 (Habitat) tile 0,-6 picture habitat1; button complete(Clone)", play.Do("wait 10", "show"));
		play.Do("tap [0,-6]", "click complete(Clone)", "wait 2", "key S");
		int bac = int.Parse(play.Saved("User.xml").Element("User").Attribute("bac").Value);
		// About 2.67 a second for some 12 seconds.
		Assert.InRange(bac, 1025, 1040);
		// The newline right after the picture shows that no button remains on the habitat once its
		// coins are collected.
		Assert.Contains("habitat1 (Habitat) tile 0,-6 picture habitat1\n", play.Show());
	}
}
