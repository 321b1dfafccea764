// Stands in for the Unity player: builds the game's two scenes from blank placeholders, feeds keys from standard input and prints what the screen holds.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds both scenes from plain objects, then reads one key name per input line, runs half a
/// second of frames and prints every visible object that has something to show.
/// </summary>
public static class Player
{
	/// <summary>
	/// Names the four candy prefabs; entry i is tagged Candy(i + 1) in Build, and MainGame makes a
	/// hidden Tip: object for each entry in the same order.
	/// </summary>
	static readonly string[] candys = { "Sphere", "TipCube", "TipCapsule", "TipCylinder" };

	public static void Main()
	{
		Build();
		// The first pass runs with an empty line, so the opening scene is printed before any
		// input; the loop ends when input runs out or the game asks to quit.
		for (string line = ""; line != null; line = PlayerLoop.quit ? null : Console.ReadLine())
		{
			if (Enum.TryParse(line, out KeyCode key)) PlayerLoop.keys.Add(key);
			// Half a second is 25 frames of 0.02 s, and keys are cleared after the first frame, so
			// a key counts as pressed once; a line that names no KeyCode still advances time.
			PlayerLoop.Run(0.5f);
			if (!PlayerLoop.quit) Console.WriteLine(Screen());
		}
	}

	public static void Build()
	{
		for (int i = 0; i < candys.Length; i++)
			Resources.assets[candys[i]] = new GameObject(candys[i], new Collider { isTrigger = true }, new SphereScore()) { tag = "Candy" + (i + 1) };
		Resources.assets["Barrier"] = new GameObject("Barrier", new Collider(), new ColliderObject()) { tag = "Barrier" };
		Resources.assets["SpaceExplosion"] = new GameObject("SpaceExplosion");
		PlayerLoop.scenes = new() { ("Select", Select), ("MainGame", MainGame) };
		// Prefabs are made before Load so that Load, which clears the object list, leaves them out
		// of the scene and reachable only through Resources.
		PlayerLoop.Load(0);
	}

	static GameObject[] Cars() => Enumerable.Range(1, 3).Select(i => new GameObject("Car" + i, new Collider(), new Rigidbody()) { tag = "SweetCar" }).ToArray();

	/// <summary>
	/// Puts the component on a new object of its own and hands it back so an initialiser can store
	/// it.
	/// </summary>
	static T Add<T>(string name, T component) where T : Component
	{
		new GameObject(name, component);
		return component;
	}

	static GameObject Hide(GameObject o)
	{
		o.SetActive(false);
		return o;
	}

	static void Select() => new GameObject("Selectcontrol", new Selectcontrol { CandyCar = Cars(), prevBtn = Add("Prev", new Button()), nextBtn = Add("Next", new Button()) });

	static void MainGame()
	{
		var audio = new AudioManager { Music = new AudioSource { clip = new AudioClip { name = "Background" } }, Sound = new AudioSource() };
		// Twelve clips named Sound0 to Sound11; PlaySound(n) prints the n-th one, which is what
		// the tests count.
		audio.Clips = Enumerable.Range(0, 12).Select(i => new AudioClip { name = "Sound" + i }).ToArray();
		new GameObject("AudioManager", audio, audio.Music, audio.Sound);
		new GameObject("MainControl", new MainControl
		{
			CandyCar = Cars().Select(Hide).ToArray(),
			CandyTip = candys.Select(c => Hide(new GameObject("Tip:" + c))).ToArray(),
			ThisScore = Add("ThisScore", new Text { text = "得分：0" }),
			HiScore = Add("HiScore", new Text()),
			TipText = Add("TipText", new Text { text = "提示：" }),
			GetText = Add("GetText", new Text { text = "获得：0" }),
			ImageStart = new GameObject("ImageStart"),
			ImageRestart = Hide(new GameObject("ImageRestart")),
			newAudioManager = audio,
		});
		new GameObject("Camera", new CameraTrack()).transform.position = new Vector3(0, 3, -6);
		var zone = new GameObject("BackgroundRemover", new Collider { isTrigger = true }, new Rigidbody(), new BackgroundRemover(), new CameraTrack());
		zone.transform.position = new Vector3(0, 0, -10);
		zone.transform.localScale = new Vector3(40, 10, 1);
		// Three pieces at z 10, 30 and 50, each 20 long, cover z 0 to 60 without gaps.
		for (int z = 10; z < 60; z += 20)
		{
			var road = new GameObject("Road", new Collider());
			road.transform.position = new Vector3(0, -1, z);
			road.transform.localScale = new Vector3(14, 0.5f, 20);
		}
		var banner = new RawImage();
		new GameObject("Banner", banner, new LoadWebAD { logoImage = banner });
	}

	public static string Screen() => string.Join("  ", PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(Show).Where(s => s != null));

	/// <summary>
	/// The first matching rule wins: text shows its string, a button its name and state, a banner
	/// only once a texture has arrived, tagged objects and the explosion their position to two
	/// decimals (Car1 at the origin gives Car1 x=0 z=0), image and tip objects their name; anything
	/// else is skipped.
	/// </summary>
	static string Show(GameObject o) =>
		o.GetComponent<Text>() is Text t ? t.text :
		o.GetComponent<Button>() is Button b ? o.name + (b.interactable ? " on" : " off") :
		o.GetComponent<RawImage>() is RawImage r ? (r.texture == null ? null : "banner") :
		o.tag != "Untagged" || o.name == "SpaceExplosion" ? $"{o.name} x={o.transform.position.x:0.##} z={o.transform.position.z:0.##}" :
		o.name.StartsWith("Image") || o.name.StartsWith("Tip:") ? o.name : null;
}
