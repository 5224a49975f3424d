/*
 * Checks the map's underlying rules one at a time: tile bounds, blocking by neighbours, free-tile
 * search, market grids, dragon placement and countdowns. Non-public methods are called through
 * reflection by the Private helper. Most tests start a Play only to get the singletons and the
 * seeded map, and then change their lists or call their methods directly.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that jobs 1 to 11 rest on.</summary>
public class MapRuleTests
{
	static ToaDo T(int x, int y) { return new ToaDo { x = x, y = y }; }

	/// <summary>
	/// Calls a non-public instance method by name; a null lookup or a throwing target surfaces as
	/// an exception, which fails the test.
	/// </summary>
	static object Private(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
	}

	[Fact]
	public void CheckMoveKeepsTilesInsideTheDiamond()
	{
		// Each pair is consistent with |x| + |y| staying within 10: 4 + 6 = 10 passes and 5 + 6 =
		// 11 fails, in every quadrant.
		Assert.True(InitMap.CheckMove(T(4, 6), 10));
		Assert.False(InitMap.CheckMove(T(5, 6), 10));
		Assert.True(InitMap.CheckMove(T(-4, 6), 10));
		Assert.False(InitMap.CheckMove(T(-5, 6), 10));
		Assert.True(InitMap.CheckMove(T(-4, -6), 10));
		Assert.False(InitMap.CheckMove(T(-5, -6), 10));
		Assert.True(InitMap.CheckMove(T(10, 0), 10));
		Assert.False(InitMap.CheckMove(T(6, -5), 10));
	}

	[Fact]
	public void ANeighbourOneStepAwayBlocksAMoveAndADiagonalOneDoesNot()
	{
		var play = new Play();
		ItemMove move = MainMenuManager.Instance.go_itemMove.GetComponent<ItemMove>();
		// Only tile 0,0 is left taken, so the results depend on that single neighbour.
		InitMap.Instance.ListDisableToaDo.Clear();
		InitMap.Instance.ListDisableToaDo.Add(new InfoBasic { toado = T(0, 0), size = 1 });
		move.size = 1;
		// Tile 1,0 is one step straight from 0,0 and is blocked; the diagonal 1,1 is allowed.
		Private(move, "CheckPos", T(1, 0));
		Assert.False(move.changePos);
		Private(move, "CheckPos", T(1, 1));
		Assert.True(move.changePos);
		move.size = 2;
		// A size 2 item at 2,0 still reaches the taken tile and is blocked.
		Private(move, "CheckPos", T(2, 0));
		Assert.False(move.changePos);
		// Tile 20,20 lies far outside the diamond, so the move is refused there too.
		Private(move, "CheckPos", T(20, 20));
		Assert.False(move.changePos);
	}

	[Fact]
	public void ToaDoEmptyFindsTheFirstFreeTileInScanOrder()
	{
		var play = new Play();
		var taken = InitMap.Instance.ListDisableToaDo;
		taken.Clear();
		Assert.Equal(T(0, 0), Private(InitMap.Instance, "ToaDoEmpty", 1));
		taken.Add(new InfoBasic { toado = T(0, 0), size = 1 });
		// With 0,0 taken, the search skips 0,1 and returns 0,2, which keeps a one-tile gap; a size
		// 2 item needs 0,3.
		Assert.Equal(T(0, 2), Private(InitMap.Instance, "ToaDoEmpty", 1));
		Assert.Equal(T(0, 3), Private(InitMap.Instance, "ToaDoEmpty", 2));
		// Filling x = 0 from y = 0 to 21 uses up that column, so the search moves on to x = 2.
		for (int j = 0; j < 22; j++) taken.Add(new InfoBasic { toado = T(0, j), size = 1 });
		Assert.Equal(T(2, 0), Private(InitMap.Instance, "ToaDoEmpty", 1));
	}

	[Fact]
	public void MarketRowsHoldFourItemsAndGemListsAreRead()
	{
		var play = new Play();
		play.Do("click Market");
		LoadDataManager market = LoadDataManager.Instance;
		// The dragon rows carry their gem lists as read from the data: {1} for the fire dragon and
		// {1, 3} for the storm dragon.
		Assert.Equal(new[] { 1 }, market.ListMarketGrid[0].gems);
		Assert.Equal(new[] { 1, 3 }, market.ListMarketGrid[1].gems);
		market.LoadGridMarket(Global.marketBuilding);
		Assert.Null(market.ListMarketGrid[0].gems);
		// Each row holds four slots; the building grid fills three of them, and the dragon grid
		// fills two with a content height of 300.
		Assert.Equal(4, market.ListGroup[0].transform.children.Count());
		Assert.Equal(3, market.ListGroup[0].transform.children.Count(t => t.gameObject.activeSelf));
		market.LoadGridMarket(Global.marketDragon);
		Assert.Equal(2, market.ListGroup[0].transform.children.Count(t => t.gameObject.activeSelf));
		Assert.Equal(300, market.content.sizeDelta.y);
		market.LoadByGem(3);
		Assert.Equal(1, market.ListGroup[0].transform.children.Count(t => t.gameObject.activeSelf));
		// No dragon has gem 5, so the whole first row is hidden.
		market.LoadByGem(5);
		Assert.False(market.ListGroup[0].activeSelf);
	}

	static XElement Egg(string id, string gems)
	{
		// Builds a nest element whose Action names the hatched dragon id and gives its gems as
		// digits in type.
		return new XElement("building6", new XElement("Action", new XAttribute("id", id), new XAttribute("type", gems)));
	}

	[Fact]
	public void HatchedDragonsGoToHabitatsOfTheirTypeWithRoom()
	{
		var play = new Play();
		string idRong = null;
		CellCtrl habitat = MainMenuManager.ListItem.Single(c => c.infoItem.id == "habitat1");
		// The ref parameter returns the id of the hatched dragon along with the habitats that can
		// take it.
		Assert.Equal(new[] { habitat }, DataManager.GetHabitat(Egg("dragon2", "13"), ref idRong));
		Assert.Equal("dragon2", idRong);
		Assert.Empty(DataManager.GetHabitat(Egg("dragon2", "3"), ref idRong));
		Assert.True(DataManager.ActivateHabitat(Egg("dragon1", "1")));
		// The storm dragon's own type is 3, which the fire habitat does not hold.
		Assert.False(DataManager.ActivateHabitat(Egg("dragon2", "13")));
		// Adding a dragon fills the fire habitat, so a further dragon1 finds no room.
		DataManager.SetDragon(habitat, "dragon1");
		Assert.Empty(DataManager.GetHabitat(Egg("dragon1", "1"), ref idRong));
		Assert.False(DataManager.ActivateHabitat(Egg("dragon1", "1")));
	}

	[Fact]
	public void CompleteInitDragonReadsOneGemPerDigit()
	{
		var play = new Play();
		CellCtrl nest = MainMenuManager.ListItem.Single(c => c.infoItem.id == "building6");
		DataManager.InitDragon(nest.element, new MarketItem { id = "dragon2", name = "Storm Dragon", price = 5, gems = new[] { 1, 3 } }, 10, 0.5f, "");
		MarketItem hatched = DataManager.CompleteInitDragon(nest.infoItem);
		Assert.Equal(new[] { 1, 3 }, hatched.gems);
		Assert.Equal("dragon2", hatched.id);
		Assert.Equal(5, hatched.price);
		// A one-digit type gives a single gem, 4.
		nest.element.Element("Action").SetAttributeValue("type", "4");
		Assert.Equal(new[] { 4 }, DataManager.CompleteInitDragon(nest.infoItem).gems);
	}

	[Fact]
	public void ACountdownStartedEarlierGoesOnFromWhatIsLeft()
	{
		var play = new Play();
		CellCtrl decor = MainMenuManager.ListItem.Single(c => c.infoItem.id == "decor1");
		// 600 seconds started 150 seconds ago leave 450; the range allows for time spent in
		// between.
		DataManager.ShowProgress(decor.gameObject, "", 600, Global.DateTimeToString(DateTime.UtcNow.AddSeconds(-150)), -1);
		ProgressItem progress = decor.GetComponentInChildren<ProgressItem>();
		Assert.InRange(progress.getCountDown(), 448, 450);
		play.Do("wait 2");
		// After two more seconds about 448 seconds remain, which is 7:28 and prints as 0:07:2x.
		Assert.StartsWith("0:07:2", progress.txtTime.text);
		// A 60 second countdown started 90 seconds ago has already run out, so one frame is enough
		// to show the complete button.
		DataManager.ShowProgress(decor.gameObject, "", 60, Global.DateTimeToString(DateTime.UtcNow.AddSeconds(-90)), -1);
		play.Do("wait 1");
		Assert.Contains("button complete(Clone)", play.Show());
	}
}
