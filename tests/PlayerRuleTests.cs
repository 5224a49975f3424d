/*
 * Calls player rules directly on the singletons and static fields after a Play has loaded the
 * seed. It checks the level-up conditions, the floor on silver, how an upgrade is looked up and
 * how a building's Action is finished and paid. The static fields are set by hand to reach each
 * case.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

/// <summary>The rules that jobs 12 to 17 rest on.</summary>
public class PlayerRuleTests
{
	[Fact]
	public void LevelUpNeedsExpAndEachCount()
	{
		new Play();
		HeaderManager header = HeaderManager.Instance;
		// Exp one short of totalExp blocks the level; each count set above its limit blocks it
		// again while exp is enough.
		HeaderManager.exp = HeaderManager.totalExp - 1;
		Assert.False(header.CheckNextLevel());
		HeaderManager.exp = HeaderManager.totalExp;
		Assert.True(header.CheckNextLevel());
		HeaderManager.dragons = 3;
		Assert.False(header.CheckNextLevel());
		HeaderManager.dragons = 2;
		HeaderManager.farms = 2;
		Assert.False(header.CheckNextLevel());
		HeaderManager.farms = 1;
		HeaderManager.evolutionTemple = 1;
		Assert.False(header.CheckNextLevel());
		HeaderManager.evolutionTemple = 0;
		HeaderManager.breedingDens = 1;
		Assert.False(header.CheckNextLevel());
	}

	[Fact]
	public void SilverNeverGoesBelowZero()
	{
		new Play();
		// Spending 1001 of 1000 is refused and leaves silver unchanged; spending exactly 1000
		// leaves 0.
		HeaderManager.Instance.ChangeBac(-1001);
		Assert.Equal(1000, HeaderManager.bac);
		HeaderManager.Instance.ChangeBac(-1000);
		Assert.Equal(0, HeaderManager.bac);
		Assert.Equal("0", HeaderManager.Instance.txtBac.text);
	}

	[Fact]
	public void UpgradeItemReadsTheUpgradeOrKeepsWhatItWasGiven()
	{
		new Play();
		string name = "none", id = "none";
		int price = -1;
		DataManager.UpgradeItem(MainMenuManager.ListItem.Single(c => c.infoItem.id == "building7").infoItem, ref name, ref id, ref price);
		Assert.Equal(("Big Farm", "building8", 300), (name, id, price));
		// The decor has no upgrade, so the values from the farm's call are left as they were.
		DataManager.UpgradeItem(MainMenuManager.ListItem.Single(c => c.infoItem.id == "decor1").infoItem, ref name, ref id, ref price);
		Assert.Equal(("Big Farm", "building8", 300), (name, id, price));
	}

	[Fact]
	public void RemoveElementFirstFinishesABuildingThenPaysItsAction()
	{
		var play = new Play();
		var farm = new XElement("building7", new XAttribute("activate", "false"), new XAttribute("done", "false"),
			new XElement("Action", new XAttribute("exp", 5), new XAttribute("tao", 6)));
		DataManager.docUserData.Root.Element("Building").Add(farm);
		MainMenuManager.go_selected = MainMenuManager.ListItem.Single(c => c.infoItem.id == "building7").gameObject;
		// The first call only completes construction, setting activate and done, and keeps the
		// Action while exp reaches 10.
		DataManager.RemoveElement(farm, "Action");
		Assert.Equal("true", farm.Attribute("activate").Value);
		Assert.Equal("true", farm.Attribute("done").Value);
		Assert.NotNull(farm.Element("Action"));
		Assert.Equal(10, HeaderManager.exp);
		// The second call pays the Action once the wait has passed: exp goes from 10 to 15 and
		// food from 60 to 66.
		DataManager.RemoveElement(farm, "Action");
		play.Do("wait 3");
		Assert.Null(farm.Element("Action"));
		Assert.Equal(15, HeaderManager.exp);
		Assert.Equal(66, HeaderManager.tao);
		// With the Action gone, a third call changes nothing.
		DataManager.RemoveElement(farm, "Action");
		Assert.Equal(15, HeaderManager.exp);
	}
}
