// Stands in for the engine player's scene files: builds each level's objects in code, with blank
// placeholder art, under the names by which the game's scripts find them.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Levels {
	/// <summary>
	/// Indexed by level number, so levels run from 0 to 4. A number outside that range throws at
	/// the log line before any object is made, and both 3 and 4 end in Stage.
	/// </summary>
	static readonly string[] names = { "first loading", "main menu", "loading", "game", "tutorial" };

	/// <summary>
	/// Engine.LoadLevel calls this as its builder after removing the old roots, and holds back
	/// every Awake until it returns, so the scripts added here wake only once the whole level and
	/// its placeholders exist.
	/// </summary>
	public static void Build(int level) {
		Console.WriteLine("Level " + level + ": " + names[level]);
		if (level == 0) {
			Object("Main Camera").AddComponent<Camera>();
			Object("applicationManager").AddComponent<ApplicationManager>();
			GameObject loadingObject = Object("loadingObject");
			loadingObject.AddComponent<loadingFirst>();
			loadingObject.AddComponent<Renderer>();
		}
		else if (level == 1) {
			GameObject camera = Object("Main Camera");
			camera.AddComponent<Camera>();
			Art(camera.AddComponent<mainMenu>());
			GameObject menu = Object("vhs_menu");
			Art(menu.AddComponent<MenuControls>());
			menu.AddComponent<AudioSource>();
			GameObject vhs = Object("vhs");
			// Three children, vhs0 to vhs2, each with a Renderer; they count as inactive whenever
			// vhs is, since activeInHierarchy follows the parent.
			for (int i = 0; i < 3; i++)
				Shown("vhs" + i, vhs);
			Object("vhsPile");
			foreach (string name in new[] { "player1controller", "player2controller", "player1Keyboard", "player2Mouse" })
				Shown(name);
		}
		else if (level == 2) {
			GameObject camera = Object("Main Camera");
			camera.AddComponent<Camera>();
			Art(camera.AddComponent<loading>());
		}
		else
			Stage(level == 4);
	}

	/// <summary>The game level, or the tutorial as the same stage with its panes and prompts.</summary>
	static void Stage(bool tutorial) {
		// One texture object serves both the background's material and fxScript.lineBackground, so
		// both refer to the same instance.
		Texture2D lineBackground = Texture("lineBackground");
		Object("Directional light1");
		Object("Directional light2");
		// The floor is a child of the stage object, so its path is stage_white/floor in the game
		// and tutorial_stage/floor in the tutorial.
		Shown("floor", Object(tutorial ? "tutorial_stage" : "stage_white"));
		Renderer background = Shown("background");
		background.material.mainTexture = lineBackground;
		background.material.SetTextureScale("_MainTex", new Vector2(4, 2));
		Shown("mirror_box");
		Shown("crosshair").transform.position = new Vector3(0, -15, -100);
		Shown("target").transform.position = new Vector3(0, 2, -140.668f);

		GameObject pill = Object("pill");
		// The pill starts 65 units above the crosshair (y 50 against -15), at the same x and z.
		pill.transform.position = new Vector3(0, 50, -100);
		pill.AddComponent<Renderer>();
		// A solid capsule on layer 9; the point arrow prefab gets a trigger capsule on layer 10
		// instead.
		Capsule(pill, 9, false);
		pill.AddComponent<ParticleSystem>();
		Object("thrower").AddComponent<Thrower>();

		GameObject pointArrows = Object("pointArrows");
		// Art returns its argument, so the field can be set on the same call. The arrow is a
		// prefab outside the scene, reached only through this field.
		Art(pointArrows.AddComponent<PointDisplayManager>()).pointArrowPrefab = PointArrow();
		pointArrows.AddComponent<AudioSource>();

		GameObject fx = Object("fx");
		Art(fx.AddComponent<fxScript>()).lineBackground = lineBackground;
		fx.AddComponent<AudioSource>();
		fx.AddComponent<ParticleSystem>();

		GameObject gui = Object("gui");
		// The two-slot array is set before Art so that Art fills both slots, as head_laughing0 and
		// head_laughing1; Art leaves a null array field null.
		gui.AddComponent<GUIScript>().head_laughing = new Texture2D[2];
		// AddComponent's result went into the assignment above, so the script is fetched again to
		// pass it to Art.
		Art(gui.GetComponent<GUIScript>());
		if (tutorial) {
			Art(gui.AddComponent<Tutorial>());
			Shown("tutorial").transform.position = new Vector3(0, 13, 0);
			Object("tutorial_arrow").transform.eulerAngles = new Vector3(0, 270, 0);
			foreach (string name in new[] { "usingKeyboard", "usingControllers", "aButtons" })
				Shown(name);
		}

		GameObject gameObject = Object("Game");
		gameObject.transform.position = new Vector3(0, -15, -150);
		gameObject.AddComponent<Camera>();
		Game game = gameObject.AddComponent<Game>();
		// One name per slot of game.music, filled before Art so those slots keep these 60-second
		// clips. music must have no more than four slots, or the index throws.
		string[] beatsPerMinute = { "120", "125", "130", "110" };
		for (int i = 0; i < game.music.Length; i++)
			game.music[i] = new AudioClip(beatsPerMinute[i], 44100, 60);
		Art(game).tutorial = tutorial;
		game.figurePrefab = Figure();
		game.moveIndicatorPrefab = Engine.Prefab("moveIndicator");
		// The field holds this same prefab object, so the Renderer added after the assignment
		// still reaches it.
		game.moveIndicatorPrefab.AddComponent<Renderer>();
		gameObject.AddComponent<BloomAndLensFlares>();
		gameObject.AddComponent<NoiseEffect>();
		gameObject.AddComponent<LineRenderer>();
		// With looping on, the source's Advance wraps its time past the clip's length instead of
		// stopping.
		gameObject.AddComponent<AudioSource>().loop = true;
	}

	/// <summary>
	/// Builds the figure prefab with five children made by Part: three with a Renderer and two with
	/// a SkinnedMeshRenderer. Copies made by Instantiate bring the children along.
	/// </summary>
	static GameObject Figure() {
		GameObject figure = Engine.Prefab("figure");
		figure.AddComponent<Animation>();
		foreach (string part in new[] { "HumanHead", "RoboHead", "Body" })
			Part(part, figure).AddComponent<Renderer>();
		foreach (string part in new[] { "Paper", "BlopShadow" })
			Part(part, figure).AddComponent<SkinnedMeshRenderer>();
		return figure;
	}

	static GameObject PointArrow() {
		GameObject arrow = Engine.Prefab("pointArrow");
		arrow.AddComponent<Renderer>();
		arrow.AddComponent<pointArrow>();
		Capsule(arrow, 10, true);
		return arrow;
	}

	/// <summary>
	/// The part is itself made outside the scene, so hanging it under a prefab never brings it in
	/// on its own; an object from Object would enter at once.
	/// </summary>
	static GameObject Part(string name, GameObject prefab) {
		GameObject part = Engine.Prefab(name);
		part.transform.parent = prefab.transform;
		return part;
	}

	static void Capsule(GameObject gameObject, int layer, bool trigger) {
		gameObject.layer = layer;
		CapsuleCollider collider = gameObject.AddComponent<CapsuleCollider>();
		collider.isTrigger = trigger;
		collider.height = 4;
		collider.radius = 2;
	}

	/// <summary>
	/// Unlike Engine.Prefab, the new object enters the scene at once; a null parent makes it a
	/// root.
	/// </summary>
	static GameObject Object(string name, GameObject parent = null) {
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent?.transform;
		return gameObject;
	}

	/// <summary>
	/// Returns the Renderer rather than the object, which callers reach through transform or
	/// material.
	/// </summary>
	static Renderer Shown(string name, GameObject parent = null) {
		return Object(name, parent).AddComponent<Renderer>();
	}

	/// <summary>Gives every empty texture and clip field of a script a blank placeholder named after
	/// the field, and index for arrays.</summary>
	static T Art<T>(T script) {
		// Reads the public fields of the static type T, static ones included. Private fields, and
		// fields declared only by a subclass of T, are not filled.
		foreach (FieldInfo field in typeof(T).GetFields()) {
			// Arrays are judged by their element type, so Texture2D[] and AudioClip[] pass the
			// filter too.
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (type != typeof(Texture2D) && type != typeof(AudioClip))
				continue;
			// A non-null array is filled in place, slot by slot, with each null slot named after
			// the field plus its index (head_laughing0). A null array field matches neither branch
			// and stays null.
			if (field.GetValue(script) is Object[] array) {
				for (int i = 0; i < array.Length; i++)
					array[i] = array[i] ?? Placeholder(type, field.Name + i);
			}
			else if (!field.FieldType.IsArray)
				field.SetValue(script, field.GetValue(script) ?? Placeholder(type, field.Name));
		}
		return script;
	}

	static Object Placeholder(Type type, string name) {
		// Placeholder clips last 1 second at 44100 Hz.
		return type == typeof(Texture2D) ? Texture(name) : new AudioClip(name, 44100, 1);
	}

	static Texture2D Texture(string name) {
		// Each placeholder texture is 128 by 64.
		return new Texture2D(128, 64) { name = name };
	}
}
