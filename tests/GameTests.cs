/*
 * Drives both scenes through the stub player loop and checks the game by what it prints and where
 * objects end up. A static constructor starts a loopback HTTP server and points http_proxy at it,
 * so the banner download reaches it and gets the shared status with the body jpg. Begin resets
 * saved prefs and StaticManager statics, captures console output and rebuilds the scenes. Press,
 * Take, ScoreUp and Crash then place keys or objects and run frames so collisions fire, and the
 * Shown helpers read labels off Text components.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	static string status = "200 OK";
	static int requests;
	readonly StringWriter output = new();

	static GameTests()
	{
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		Task.Run(() =>
		{
			while (true)
				using (var client = server.AcceptTcpClient())
				{
					// Reads the request once without parsing it, answers every request the same
					// way and closes the connection.
					client.GetStream().Read(new byte[4096]);
					requests++;
					client.GetStream().Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Length: 3\r\nConnection: close\r\n\r\njpg"));
				}
		});
	}

	void Begin(int scene)
	{
		File.Delete("PlayerPrefs.txt");
		// StaticManager fields outlive scenes and tests, so each test starts from these values.
		StaticManager.CarIsRun = StaticManager.GameIsOver = StaticManager.SphereStatus = StaticManager.BarrierStatus = StaticManager.LevelChange = false;
		StaticManager.SphereScore = StaticManager.CurrentCar = 0;
		PlayerLoop.quit = false;
		// Capture starts before Build so the background music line is recorded.
		Console.SetOut(output);
		Player.Build();
		if (scene == 1) PlayerLoop.Load(1);
		PlayerLoop.Run(0.1f);
	}

	static void Press(KeyCode key, float seconds = 0.6f)
	{
		PlayerLoop.keys.Add(key);
		PlayerLoop.Run(seconds);
	}

	int Played(int sound) => output.ToString().Split('\n').Count(l => l == "♪ Sound" + sound);
	static GameObject Car => MainControl.CurrentCandy;
	/// <summary>
	/// Returns the newest object whose name matches or whose tag starts with the text, so Candy
	/// finds the latest candy of any kind; returns null when none exists.
	/// </summary>
	static GameObject Named(string name) => PlayerLoop.objects.LastOrDefault(o => o.name == name || o.tag.StartsWith(name));
	static string Shown(string name) => Named(name).GetComponent<Text>().text;
	/// <summary>
	/// Substring(3) drops the three-character label before the number.
	/// </summary>
	static int Score => int.Parse(Shown("ThisScore").Substring(3));
	static int TipNumber => int.Parse(Shown("TipText").Substring(3));
	/// <summary>
	/// Index of the shown tip, or -1 if none; the candy it asks for is tagged Candy(Tip + 1).
	/// </summary>
	static int Tip => Array.FindIndex(Named("MainControl").GetComponent<MainControl>().CandyTip, t => t.activeInHierarchy);

	/// <summary>
	/// Puts the thing on the car, or that many units farther back on z, expects it gone after 20
	/// frames and a new one with the same tag prefix (Candy or Barri) 10 frames later.
	/// </summary>
	static void Take(GameObject thing, float behind = 0)
	{
		thing.transform.position = Car.transform.position + new Vector3(0, 0, -behind);
		PlayerLoop.Run(0.4f);
		Assert.Null(Named(thing.tag.Substring(0, 5)));
		PlayerLoop.Run(0.2f);
		Assert.NotNull(Named(thing.tag.Substring(0, 5)));
	}

	static void ScoreUp(int points)
	{
		// Candies of the tip's kind are put on the car; any other kind is placed 10 behind so it
		// leaves without being collected.
		for (int goal = Score + points; Score < goal;)
			Take(Named("Candy"), Named("Candy").tag == "Candy" + (Tip + 1) ? 0 : 10);
	}

	static GameObject Crash()
	{
		var barrier = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Barrier"));
		barrier.transform.position = Car.transform.position;
		PlayerLoop.Run(0.1f);
		return barrier;
	}

	[Fact]
	public void SelectBrowsesSavesThePickAndShowsItFirstNextTime()
	{
		Begin(0);
		Assert.Equal("Car1 x=0 z=0  Prev off  Next on", Player.Screen());
		Press(KeyCode.RightArrow);
		Press(KeyCode.RightArrow);
		Assert.Equal("Car3 x=0 z=0  Prev on  Next off", Player.Screen());
		Press(KeyCode.LeftArrow);
		Press(KeyCode.Return);
		Assert.Equal(1, StaticManager.CurrentCar);
		Assert.StartsWith("Car2 x=0 z=0  得分：0  最高分：0", Player.Screen());
		Player.Build();
		PlayerLoop.Run(0.1f);
		Assert.StartsWith("Car2", Player.Screen());
	}

	[Fact]
	public void ReturnStartsTheRun()
	{
		Begin(0);
		PlayerPrefs.SetInt("HiValue", 7);
		Press(KeyCode.UpArrow);
		Assert.Equal("最高分：7", Shown("HiScore"));
		Press(KeyCode.Return, 0.1f);
		Assert.False(Named("ImageStart").activeInHierarchy);
		Assert.Equal(1, Played(1));
		Assert.InRange(TipNumber, 1, 5);
		Assert.InRange(Tip, 0, 3);
		var control = Named("MainControl").GetComponent<MainControl>();
		// A hundred restarts should reach all four tip indices.
		Assert.Equal(4, Enumerable.Range(0, 100).Select(i => { control.start(); return Tip; }).Distinct().Count());
		Assert.True(Car.transform.position.z > 0);
		Assert.Null(Named("Candy"));
		PlayerLoop.Run(0.5f);
		Assert.True(Named("Candy").transform.position.z > Car.transform.position.z + 5);
	}

	[Fact]
	public void ArrowsSteerTheRunningCarOnly()
	{
		Begin(1);
		Press(KeyCode.LeftArrow);
		Assert.Equal(0, Car.transform.position.x);
		Press(KeyCode.Return);
		Press(KeyCode.LeftArrow);
		Assert.Equal(-1, Car.transform.position.x);
		Press(KeyCode.RightArrow);
		Press(KeyCode.RightArrow);
		Assert.Equal(1, Car.transform.position.x);
	}

	[Fact]
	public void EscapeQuitsOnBothScreens()
	{
		Begin(0);
		Press(KeyCode.Escape);
		Assert.True(PlayerLoop.quit);
		Begin(1);
		Press(KeyCode.Escape);
		Assert.True(PlayerLoop.quit);
	}

	[Fact]
	public void MusicPlaysWhenTheGameStarts()
	{
		Begin(1);
		Assert.Contains("♪ Background", output.ToString());
	}

	[Fact]
	public void CandiesOfTheTipKindCountUpToAPointAndAnotherKindResetsTheCount()
	{
		Begin(1);
		Press(KeyCode.Return);
		int n = TipNumber;
		for (int i = 1; i < n; i++) Take(Named("Candy"));
		Assert.Equal("获得：" + (n - 1), Shown("GetText"));
		var other = Named("Candy");
		// (Tip + 1) % 4 + 1 always names another kind: Tip 3 asks for Candy4 and gets Candy1.
		other.tag = "Candy" + ((Tip + 1) % 4 + 1);
		Take(other);
		Assert.Equal("获得：0", Shown("GetText"));
		Assert.Equal(1, Played(10));
		for (int i = 0; i < n; i++) Take(Named("Candy"));
		Assert.Equal("得分：1", Shown("ThisScore"));
		Assert.Equal("获得：0", Shown("GetText"));
		// Sound 9 played for n − 1 candies in each streak; the n-th candy, which scores, plays
		// sound 4 instead.
		Assert.Equal(2 * (n - 1), Played(9));
		Assert.Equal(1, Played(4));
	}

	[Fact]
	public void EveryFifthPointRaisesTheLevelAndLevelThreeBringsWiderBarriers()
	{
		Begin(1);
		Press(KeyCode.Return);
		ScoreUp(4);
		Assert.Equal(4, Played(4));
		ScoreUp(1);
		Assert.Equal(1, Played(11));
		Assert.Null(Named("Barrier"));
		ScoreUp(5);
		Assert.Equal(2, Named("Barrier").transform.localScale.x);
		Take(Named("Barrier"), 10);
	}

	[Fact]
	public void ABarrierEndsTheRunAndANewHighScoreIsSaved()
	{
		Begin(1);
		Press(KeyCode.Return);
		ScoreUp(1);
		var car = Car;
		var barrier = Crash();
		// The explosion is placed at the barrier or at most 0.1 ahead of it on z.
		Assert.InRange(Named("SpaceExplosion").transform.position.z - barrier.transform.position.z, 0, 0.1f);
		Assert.True(Named("ImageRestart").activeInHierarchy);
		Assert.Equal(1, Played(3));
		PlayerLoop.Run(3);
		Assert.DoesNotContain(car, PlayerLoop.objects);
		PlayerLoop.Load(1);
		PlayerLoop.Run(0.1f);
		Assert.Equal("最高分：1", Shown("HiScore"));
	}

	[Fact]
	public void ReturnOnTheRestartImageStartsANewRunWithTheSameCar()
	{
		Begin(0);
		Press(KeyCode.RightArrow);
		Press(KeyCode.Return);
		Press(KeyCode.Return);
		Crash();
		Press(KeyCode.Return, 1.1f);
		Assert.StartsWith("Car2 x=0 z=0  得分：0", Player.Screen());
		Assert.True(Named("ImageStart").activeInHierarchy);
		Press(KeyCode.Return);
		Assert.True(Car.transform.position.z > 0);
		Assert.InRange(TipNumber, 1, 5);
		PlayerLoop.Run(0.1f);
		Assert.NotNull(Named("Candy"));
	}

	[Fact]
	public void TheZoneBehindTheCarRemovesMissedCandiesAndMovesTheRoadAhead()
	{
		Begin(1);
		Press(KeyCode.Return);
		Take(Named("Candy"), 10);
		PlayerLoop.Run(10);
		// Roads start at z 10, 30 and 50, so one at 70 means a piece moved 60 ahead, past the
		// other two.
		Assert.Contains(PlayerLoop.objects, o => o.name == "Road" && o.transform.position.z == 70);
	}

	[Fact]
	public void TheCameraKeepsItsDistanceBehindTheRunningCar()
	{
		Begin(1);
		Press(KeyCode.Return, 2);
		Assert.Equal(-6, Named("Camera").transform.position.z - Car.transform.position.z, 1);
	}

	[Fact]
	public void TheBannerShowsTheFetchedImageOrStaysEmpty()
	{
		status = "200 OK";
		Begin(1);
		// Allows up to 500 waits of 20 ms in real time, one frame each, because the download
		// finishes on another thread.
		for (int i = 0; i < 500 && Named("Banner").GetComponent<RawImage>().texture == null; i++)
		{
			Thread.Sleep(20);
			PlayerLoop.Run(0.02f);
		}
		Assert.Equal("jpg", Encoding.ASCII.GetString(((Texture2D)Named("Banner").GetComponent<RawImage>().texture).bytes));
		status = "404 Not Found";
		int before = requests;
		Begin(1);
		// Waits for the server to count the new request before running frames.
		for (int i = 0; i < 500 && requests == before; i++) Thread.Sleep(20);
		PlayerLoop.Run(0.1f);
		Assert.True(requests > before);
		Assert.Null(Named("Banner").GetComponent<RawImage>().texture);
		Press(KeyCode.Return);
		Assert.True(Car.transform.position.z > 0);
	}
}
