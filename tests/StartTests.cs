/*
 * Checks that a first run shows the seeded header and map, that a restart loads values from the
 * save files, and that a load failure is printed to the start output that Play captures.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunShowsSeedAndRestartReadsTheSave()
	{
		var play = new Play();
		string screen = play.Show();
		Assert.Contains("text Header/txtLevel: 1", screen);
		Assert.Contains("text Header/txtBac: 1000", screen);
		Assert.Contains("text Header/txtVang: 20", screen);
		Assert.Contains("text Header/txtTao: 60", screen);
		Assert.Contains("item [4,0] building6 (Building) tile 4,0 picture building6", screen);
		Assert.Contains("item [-4,0] building7 (Building) tile -4,0 picture building7", screen);
		Assert.Contains("item [0,-6] habitat1 (Habitat) tile 0,-6 picture habitat1", screen);
		Assert.Contains("item [0,4] decor1 (Decor) tile 0,4 picture decor1", screen);
		Assert.Contains("item [-6,6] other1 (Other) tile -6,6 picture other1", screen);
		Assert.Contains("dragon dragon1 in [0,-6]", screen);

		play.Do("key S", "quit");
		var doc = play.Saved("User.xml").Document;
		// Editing the saved file by hand and restarting proves the header is read from the save
		// and not from the seed.
		doc.Root.Element("User").SetAttributeValue("bac", "1234");
		doc.Save(System.IO.Path.Combine(play.Dir, "User.xml"));
		Assert.Contains("text Header/txtBac: 1234", play.Restart().Show());
	}

	[Fact]
	public void AnErrorWhileLoadingIsPrinted()
	{
		var play = new Play();
		play.Do("key S");
		var doc = play.Saved("User.xml").Document;
		// A level of 99 makes the load fail, and the exception name is printed while the game
		// starts.
		doc.Root.Element("User").SetAttributeValue("level", "99");
		doc.Save(System.IO.Path.Combine(play.Dir, "User.xml"));
		Assert.Contains("error: InvalidOperationException", play.Restart().Started);
	}
}
