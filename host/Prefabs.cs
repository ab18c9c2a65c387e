// The host's building blocks: the prefabs and resources the engine would load from its files, built in
// code with blank placeholder art, and the helpers the scenes use. Screen rects here are top-left based.
using UnityEngine;

/// <summary>
/// Creates, through Engine.buildAssets, the fish, med kit, test fish and blood objects kept in
/// static fields, and registers five dialog resources by name. Scenes then read those fields and
/// call the public helpers, which build GameObjects with GUI or mesh components and turn top-left
/// screen rects into the engine's bottom-left ones using W and H. Prefabs.build has to run before a
/// scene is built, since the scenes copy fish, medKit and fishTest.
/// </summary>
public class Prefabs
{
	/// <summary>
	/// Screen size in pixels; H flips top-left y values, and W and H together scale text positions
	/// into 0..1.
	/// </summary>
	public const int W = 480, H = 320;
	public const int touchLayer = 8;

	/// <summary>
	/// Kept in the same order as the fish array; the gallery pairs entry i with an icon named after
	/// (Fish.Type)i.
	/// </summary>
	public static readonly string[] fishNames = {
		"Grouper", "Red Snapper", "Yellowfin Tuna", "Barracuda", "Blue Marlin", "Jimbo Perch", "White Shark", "Manta Ray"
	};

	public static GameObject[] fish;
	public static GameObject blood, medKit, fishTest;

	public static void build()
	{
		Engine.buildAssets(delegate
		{
			// Blood is made first because makeFish copies it into every fish; if it were made
			// later, each fish would hold null.
			blood = new GameObject("Blood");
			fish = new GameObject[] {
				makeFish(Fish.Type.Grouper, 20, new Vector3(1, 2.5f, 3)),
				makeFish(Fish.Type.RedSnapper, 12, new Vector3(1, 2, 2.5f)),
				makeFish(Fish.Type.YellowFinTuna, 40, new Vector3(1, 2.5f, 4)),
				makeFish(Fish.Type.Barracuda, 25, new Vector3(1, 2, 5)),
				makeFish(Fish.Type.BlueMarlin, 60, new Vector3(1.5f, 3, 7)),
				makeFish(Fish.Type.JimboPerch, 15, new Vector3(1, 2, 2.5f)),
				makeFish(Fish.Type.WhiteShark, 50, new Vector3(2, 3, 7)),
				makeFish(Fish.Type.MantaRay, 30, new Vector3(5, 1.5f, 4))
			};
			medKit = makeMedKit();
			fishTest = makeFishTest();
			Engine.addResource("Loading", makeLoading());
			Engine.addResource("SimpleDialog", makeSimpleDialog());
			Engine.addResource("UpgradeDialog", makeUpgradeDialog());
			Engine.addResource("BonusDialog", makeBonusDialog());
			Engine.addResource("GameOverDialog", makeGameOverDialog());
		});
	}

	static GameObject makeFish(Fish.Type type, float ratio, Vector3 extents)
	{
		GameObject go = new GameObject(type.ToString());
		// Types whose enum value is WhiteShark or later get Predator and the rest Prey, so the
		// order of Fish.Type decides which.
		bool predator = type >= Fish.Type.WhiteShark;
		Fish f = (Fish)go.AddComponent(predator ? typeof(Predator) : typeof(Prey));
		f.type = type;
		f.ratio = ratio;
		f.blood = blood;
		GameObject model = obj("Model", go);
		SkinnedMeshRenderer r = (SkinnedMeshRenderer)model.AddComponent(typeof(SkinnedMeshRenderer));
		// extents are half sizes while Bounds takes a full size, so Grouper's (1, 2.5, 3) gives a
		// 2 by 5 by 6 box.
		r.localBounds = new Bounds(Vector3.zero, extents * 2);
		Animation a = (Animation)model.AddComponent(typeof(Animation));
		foreach (string state in new string[] { "Swim", "Agony", "Attack", "Death" })
		{
			// Each clip is 1 long and stored under its own name, so Swim, Agony, Attack and Death
			// can be played by name.
			a.AddClip(new AnimationClip(state, 1), state);
		}
		if (predator)
		{
			((Predator)f).jaw = obj("Jaw", go, new Vector3(0, 0, extents.z - 1)).transform;
		}
		return go;
	}

	static GameObject makeMedKit()
	{
		GameObject go = new GameObject("MedKit");
		meshRenderer(go, "medkit", new Vector3(2, 2, 2));
		MedKit m = (MedKit)go.AddComponent(typeof(MedKit));
		m.health = 30;
		return go;
	}

	static GameObject makeFishTest()
	{
		GameObject go = new GameObject("FishTest");
		// On touchLayer with a collider of radius 5, so a touch pad masked to that layer can hit
		// it.
		go.layer = touchLayer;
		SphereCollider c = (SphereCollider)go.AddComponent(typeof(SphereCollider));
		c.radius = 5;
		GameObject model = obj("Model", go);
		SkinnedMeshRenderer r = (SkinnedMeshRenderer)model.AddComponent(typeof(SkinnedMeshRenderer));
		r.localBounds = new Bounds(Vector3.zero, new Vector3(2, 4, 8));
		FishTest f = (FishTest)go.AddComponent(typeof(FishTest));
		f.fishRenderer = r;
		return go;
	}

	static GameObject makeLoading()
	{
		Loading l = (Loading)new GameObject("Loading").AddComponent(typeof(Loading));
		l.textStyle = new GUIStyle();
		return l.gameObject;
	}

	static GameObject makeSimpleDialog()
	{
		SimpleDialog d = (SimpleDialog)new GameObject("SimpleDialog").AddComponent(typeof(SimpleDialog));
		d.buttonStyle = new GUIStyle();
		d.textStyle = new GUIStyle();
		return d.gameObject;
	}

	static GameObject makeUpgradeDialog()
	{
		UpgradeDialog d = (UpgradeDialog)new GameObject("UpgradeDialog").AddComponent(typeof(UpgradeDialog));
		d.buttonBackStyle = new GUIStyle();
		d.buttonUpgradeStyle = new GUIStyle();
		d.textStyle = new GUIStyle();
		return d.gameObject;
	}

	static GameObject makeBonusDialog()
	{
		BonusDialog d = (BonusDialog)new GameObject("BonusDialog").AddComponent(typeof(BonusDialog));
		d.icon = texture("bonusFish", 168, 104);
		d.textStyle = new GUIStyle();
		d.buttonStyle = new GUIStyle();
		return d.gameObject;
	}

	static GameObject makeGameOverDialog()
	{
		// The game over dialog is itself a full-screen image, so its GameObject is the one the
		// image helper made.
		GameObject go = image("GameOverDialog", null, "gameOver", 0, 0, W, H).gameObject;
		GameOverDialog d = (GameOverDialog)go.AddComponent(typeof(GameOverDialog));
		d.buttonStyle = new GUIStyle();
		d.textStyle = new GUIStyle();
		return go;
	}

	// parts shared by the scenes

	public static void sounds()
	{
		SoundManager s = (SoundManager)new GameObject("SoundManager").AddComponent(typeof(SoundManager));
		s.bite = clip("bite", 1);
		s.boost = clip("boost", 1);
		s.health = clip("health", 0.5f);
		s.oxygen = clip("oxygen", 1);
		s.scary = clip("scary", 2);
		s.shot = clip("shot", 0.5f);
		s.maleHurt = clip("maleHurt", 1);
		GameObject go = new GameObject("AmbientSound");
		AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
		// A looping source on the same object as AmbientSound; both ambient clips are 20 long.
		source.loop = true;
		AmbientSound a = (AmbientSound)go.AddComponent(typeof(AmbientSound));
		a.clips = new AudioClip[] { clip("Underwater", 20), clip("Surface", 20) };
	}

	public static Camera camera(GameObject parent, Vector3 position)
	{
		GameObject go = obj("Camera", parent, position);
		// The MainCamera tag is what Camera.main looks up, which Shell.screen relies on.
		go.tag = "MainCamera";
		Camera c = (Camera)go.AddComponent(typeof(Camera));
		c.fieldOfView = 60;
		c.nearClipPlane = 0.3f;
		c.farClipPlane = 1000;
		return c;
	}

	public static Objective objective(GameObject parent)
	{
		GameObject go = obj("Objective", parent);
		Objective o = (Objective)go.AddComponent(typeof(Objective));
		o.hideOnStart = true;
		o.buttonBack = button("Back", go, 4, 4, 48, 48);
		o.buttonStart = textButton("Start", go, "Start", 160, 262, 160, 40);
		o.guiTextLayer = image("TextLayer", go, "textLayer", 40, 60, 400, 180);
		o.textStyle = new GUIStyle();
		o.failTexture = texture("fail", 132, 132);
		o.completeTexture = texture("complete", 132, 132);
		return o;
	}

	// helpers

	public static GameObject obj(string name, GameObject parent)
	{
		return obj(name, parent, Vector3.zero);
	}

	public static GameObject obj(string name, GameObject parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves a root object; the position is set after parenting, so it is a
		// world position either way.
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.position = position;
		return go;
	}

	public static Texture texture(string name, int width, int height)
	{
		return new Texture(name, width, height);
	}

	public static AudioClip clip(string name, float length)
	{
		return new AudioClip(name, length);
	}

	public static GUIStyle style()
	{
		return new GUIStyle();
	}

	public static Renderer meshRenderer(GameObject go, string textureName, Vector3 size)
	{
		Mesh mesh = new Mesh();
		Vector3 e = size * 0.5f;
		// Only two vertices, the opposite corners -e and e: for size 20 that is ±10 on each axis,
		// matching the bounds below.
		mesh.vertices = new Vector3[] { -e, e };
		((MeshFilter)go.AddComponent(typeof(MeshFilter))).mesh = mesh;
		Renderer r = (Renderer)go.AddComponent(typeof(MeshRenderer));
		r.localBounds = new Bounds(Vector3.zero, size);
		r.material = new Material();
		r.material.mainTexture = texture(textureName, 64, 64);
		return r;
	}

	// a GUITexture over the screen rect x, y, w, h (top-left based)
	public static GUITexture image(string name, GameObject parent, string textureName, float x, float y, float w, float h)
	{
		GameObject go = obj(name, parent);
		GUITexture t = (GUITexture)go.AddComponent(typeof(GUITexture));
		// A null textureName gives an image with no texture, which the grid and column helpers use
		// for bare rects.
		t.texture = textureName != null ? texture(textureName, (int)w, (int)h) : null;
		// Turns a top-left y into a bottom-left one: Back at 4,4 with height 48 lands at 320 - 4 -
		// 48 = 268.
		t.pixelInset = new Rect(x, H - y - h, w, h);
		return t;
	}

	public static GUIButton button(string name, GameObject parent, float x, float y, float w, float h)
	{
		// The texture name is the button name lowercased without spaces, so "More Games" uses
		// "moregames".
		GameObject go = image(name, parent, name.ToLower().Replace(" ", ""), x, y, w, h).gameObject;
		return (GUIButton)go.AddComponent(typeof(GUIButton));
	}

	public static GUITextButton textButton(string name, GameObject parent, string caption, float x, float y, float w, float h)
	{
		GameObject go = image(name, parent, "button", x, y, w, h).gameObject;
		GUIText text = (GUIText)go.AddComponent(typeof(GUIText));
		text.text = caption;
		GUITextButton b = (GUITextButton)go.AddComponent(typeof(GUITextButton));
		b.btText = text;
		b.btTextColor = Color.white;
		return b;
	}

	public static GUIText text(string name, GameObject parent, string caption, float x, float y)
	{
		// A GUIText is placed by viewport fraction: 40,128 becomes (40/480, 1 - 128/320, 1) =
		// (0.083, 0.6, 1); the z of 1 is the depth Shell.find compares.
		GameObject go = obj(name, parent, new Vector3(x / W, 1 - y / H, 1));
		GUIText t = (GUIText)go.AddComponent(typeof(GUIText));
		t.text = caption;
		return t;
	}

	public static GUIButtonsGrid buttonsGrid(string name, GameObject parent, string[] captions, int cols, float x, float y, float w, float h)
	{
		GameObject go = image(name, parent, null, x, y, w, h).gameObject;
		GUIButtonsGrid g = (GUIButtonsGrid)go.AddComponent(typeof(GUIButtonsGrid));
		g.buttonsText = captions;
		g.cols = cols;
		g.offset = new Vector2(4, 3);
		g.buttonStyle = new GUIStyle();
		g.buttonDisableStyle = new GUIStyle();
		return g;
	}

	public static GUISelectionGrid selectionGrid(string name, GameObject parent, string[] values, float x, float y, float w, float h)
	{
		GameObject go = image(name, parent, null, x, y, w, h).gameObject;
		GUISelectionGrid g = (GUISelectionGrid)go.AddComponent(typeof(GUISelectionGrid));
		g.values = values;
		g.controlStyle = new GUIStyle();
		return g;
	}
}
