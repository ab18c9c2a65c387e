// Scene 1, the sea. The water is at y 0; four zones in a ring joined by four gates at y -55, the
// diver starts 45 below the surface facing the north zone. GameMenu comes before the diver, whose
// Start hides it after the menu's elements have hidden themselves.
using UnityEngine;

/// <summary>
/// Builds the playable sea: HUD and game menu first, then sky, surface, terrain, four zones with
/// spawn spheres, four gates, med kit areas, the spawners, the map that refers to them, the diver
/// with its camera, and the scenario. DataStorage receives the diver, map and scenario objects. The
/// fish and med kit prefabs come from Prefabs, which must already be built.
/// </summary>
public class SeaScene
{
	public static void build()
	{
		new GameObject("GUIEventParser").AddComponent(typeof(GUIEventParser));
		Prefabs.sounds();
		makeHud();
		makeGameMenu();

		GameObject sky = new GameObject("SkyBox");
		SkyBox skyBox = (SkyBox)sky.AddComponent(typeof(SkyBox));
		GameObject surface = Prefabs.obj("SeaSurface", sky);
		MeshFilter filter = (MeshFilter)surface.AddComponent(typeof(MeshFilter));
		// 8 by 8 cells of 80 make a grid 640 wide, matching the 640 by 640 bounds set on its
		// renderer.
		filter.mesh = gridMesh(8, 80);
		Renderer r = (Renderer)surface.AddComponent(typeof(MeshRenderer));
		r.localBounds = new Bounds(Vector3.zero, new Vector3(640, 1, 640));
		r.material = new Material();
		r.material.mainTexture = Prefabs.texture("sea", 64, 64);
		skyBox.seaSurface = (SeaSurface)surface.AddComponent(typeof(SeaSurface));
		GameObject plane = Prefabs.obj("WaterPlane", sky);
		// A flat water plane 600 wide with zero height, scrolled by UVAnimation; its transform
		// also feeds the camera's ObliqueNear.
		Prefabs.meshRenderer(plane, "waterFromBelow", new Vector3(600, 0, 600));
		UVAnimation uv = (UVAnimation)plane.AddComponent(typeof(UVAnimation));
		uv.vector = new Vector2(1, 0.5f);
		skyBox.plane = plane;

		GameObject terrainObject = Prefabs.obj("Terrain", null, new Vector3(0, -120, 0));
		Prefabs.meshRenderer(terrainObject, "sand", new Vector3(600, 10, 600));
		Terrain terrain = (Terrain)terrainObject.AddComponent(typeof(Terrain));

		// Zone centres lie 120 from the origin on the x and z axes, in ring order, all at y -55.
		Vector3[] centres = {
			new Vector3(0, -55, 120), new Vector3(120, -55, 0), new Vector3(0, -55, -120), new Vector3(-120, -55, 0)
		};
		Zone[] zones = new Zone[centres.Length];
		SpawnSphere[] spheres = new SpawnSphere[centres.Length];
		for (int i = 0; i < centres.Length; i++)
		{
			GameObject go = Prefabs.obj("Zone" + i, null, centres[i]);
			go.tag = Tags.Zone;
			zones[i] = (Zone)go.AddComponent(typeof(Zone));
			// Each zone has radius 40, with a spawn sphere of radius 20 on the same centre.
			zones[i].radius = 40;
			spheres[i] = (SpawnSphere)Prefabs.obj("SpawnSphere" + i, null, centres[i]).AddComponent(typeof(SpawnSphere));
			spheres[i].radius = 20;
		}
		for (int i = 0; i < centres.Length; i++)
		{
			// j wraps round, so the last gate joins zone 3 back to zone 0 and closes the ring.
			int j = (i + 1) % centres.Length;
			// A gate sits midway between its two zones: zones 0 and 1 give (60, -55, 60), about 85
			// from each centre.
			GameObject go = Prefabs.obj("Gate" + i, null, (centres[i] + centres[j]) * 0.5f);
			go.tag = Tags.Gate;
			Gate gate = (Gate)go.AddComponent(typeof(Gate));
			gate.zones = new Zone[] { zones[i], zones[j] };
			gate.radius = 10;
		}

		// Three boxes given by centre and full size; the first is centred 45 along z from the
		// diver's start, at the same depth.
		SpawnRect[] areas = {
			spawnRect("MedKitArea0", new Vector3(0, -45, 45), new Vector3(60, 20, 60)),
			spawnRect("MedKitArea1", new Vector3(100, -60, -60), new Vector3(40, 20, 40)),
			spawnRect("MedKitArea2", new Vector3(-100, -60, -60), new Vector3(40, 20, 40))
		};
		MKSpawner medKits = (MKSpawner)new GameObject("MKSpawner").AddComponent(typeof(MKSpawner));
		medKits.areas = areas;
		medKits.count = 2;
		medKits.goMedKid = Prefabs.medKit;

		Spawner spawner = (Spawner)new GameObject("Spawner").AddComponent(typeof(Spawner));
		spawner.fish = Prefabs.fish;
		spawner.spawnPoints = spheres;

		GameObject mapObject = new GameObject("Map");
		Map map = (Map)mapObject.AddComponent(typeof(Map));
		// 300 is half the 600 width of the terrain and water plane.
		map.radius = 300;
		map.spawner = spawner;
		map.skyBox = skyBox;
		map.terrain = terrain;
		map.medKitSpawner = medKits;

		GameObject diver = Prefabs.obj("Diver", null, new Vector3(0, -45, 0));
		diver.AddComponent(typeof(Player));
		// The camera is a child placed at the diver's own world position, so its local offset is
		// zero and it moves with the diver.
		Camera camera = Prefabs.camera(diver, diver.transform.position);
		ObliqueNear near = (ObliqueNear)camera.gameObject.AddComponent(typeof(ObliqueNear));
		near.plane = plane.transform;

		GameObject scenario = new GameObject("Scenario");
		scenario.AddComponent(typeof(Scenario));

		DataStorage storage = (DataStorage)new GameObject("DataStorage").AddComponent(typeof(DataStorage));
		storage.elements = new GameObject[] { diver, mapObject, scenario };
	}

	static void makeHud()
	{
		GameObject go = new GameObject("HUD");
		HUD hud = (HUD)go.AddComponent(typeof(HUD));
		// Rects here are top-left based, so the joystick at 20,200 of size 100x100 gets inset y
		// 320 - 200 - 100 = 20.
		hud.mask = Prefabs.image("Mask", go, "mask", 0, 0, Prefabs.W, Prefabs.H);
		hud.clock = Prefabs.image("Clock", go, "clock", 150, 234, 32, 32);
		hud.guiAirBar = (AirBar)Prefabs.image("AirBar", go, "air100", 60, 10, 100, 20).gameObject.AddComponent(typeof(AirBar));
		// Air textures run from full down to 5; index 0 is air100, the same texture the bar starts
		// with.
		hud.guiAirBar.textures = new Texture[] {
			Prefabs.texture("air100", 100, 20), Prefabs.texture("air75", 100, 20), Prefabs.texture("air50", 100, 20),
			Prefabs.texture("air25", 100, 20), Prefabs.texture("air5", 100, 20)
		};
		GUIJoystick joystick = (GUIJoystick)Prefabs.image("Joystick", go, "joystick", 20, 200, 100, 100).gameObject.AddComponent(typeof(GUIJoystick));
		joystick.presedTexture = Prefabs.texture("joystickPressed", 100, 100);
		joystick.cursorTexture = Prefabs.texture("joystickCursor", 32, 32);
		hud.guiJoystick = joystick;
		hud.guiButtonFire = Prefabs.button("Fire", go, 370, 210, 90, 90);
		hud.guiButtonFire.blinkTexture = Prefabs.texture("fireBlink", 90, 90);
		hud.guiButtonBoost = Prefabs.button("Boost", go, 390, 130, 70, 60);
		hud.guiButtonBoost.blinkTexture = Prefabs.texture("boostBlink", 70, 60);
		hud.guiButtonBack = Prefabs.button("Back", go, 4, 4, 48, 48);
		hud.statisticStyle = Prefabs.style();
		hud.depthStyle = Prefabs.style();
		hud.healthStyle = Prefabs.style();
		hud.msgStyle = Prefabs.style();
	}

	static void makeGameMenu()
	{
		GameObject go = new GameObject("GameMenu");
		GameMenu menu = (GameMenu)go.AddComponent(typeof(GameMenu));
		menu.background = Prefabs.image("Background", go, "gameMenuBG", 0, 0, Prefabs.W, Prefabs.H);
		menu.logo = Prefabs.image("Logo", go, "logo", 140, 6, 200, 60);
		menu.guiButtonBack = Prefabs.button("Back", go, 4, 4, 48, 48);
		menu.menuButtons = Prefabs.buttonsGrid("MenuGrid", go, new string[] { "Main Menu", "Gallery", "Objective" }, 1, 140, 90, 200, 150);

		GameObject g = Prefabs.obj("Gallery", go);
		Gallery gallery = (Gallery)g.AddComponent(typeof(Gallery));
		gallery.hideOnStart = true;
		gallery.buttonBack = Prefabs.button("Back", g, 4, 4, 48, 48);
		gallery.buttonFacebook = Prefabs.button("Facebook", g, 400, 266, 72, 48);
		GameObject listObject = Prefabs.obj("FishList", g);
		FishList list = (FishList)listObject.AddComponent(typeof(FishList));
		// One 86 by 52 icon per fish name, named by casting the index to Fish.Type, so fishNames
		// and the enum must list the fish in the same order.
		list.fishIcons = new Texture[Prefabs.fishNames.Length];
		for (int i = 0; i < list.fishIcons.Length; i++)
		{
			list.fishIcons[i] = Prefabs.texture("icon" + (Fish.Type)i, 86, 52);
		}
		list.fishNames = Prefabs.fishNames;
		list.textStyle = Prefabs.style();
		list.totalNumber = Prefabs.text("TotalNumber", g, "", 60, 270);
		list.totalWeight = Prefabs.text("TotalWeight", g, "", 60, 292);
		GUIScrollView scroll = (GUIScrollView)Prefabs.image("ScrollView", g, null, 60, 60, 380, 200).gameObject.AddComponent(typeof(GUIScrollView));
		scroll.skin = new GUISkin();
		scroll.container = listObject;
		gallery.fishList = list;
		menu.gallery = gallery;
		// The in-game Objective is a child of GameMenu, unlike the menu scene's root Objective.
		menu.objective = Prefabs.objective(go);
	}

	static SpawnRect spawnRect(string name, Vector3 position, Vector3 size)
	{
		SpawnRect r = (SpawnRect)Prefabs.obj(name, null, position).AddComponent(typeof(SpawnRect));
		r.size = size;
		return r;
	}

	// a flat square grid of n x n cells, each size wide, centred on its object
	static Mesh gridMesh(int n, float size)
	{
		// (n + 1) squared vertices in rows along x, one row per z, and six indices (two triangles)
		// per cell: for n = 8 that is 81 vertices and 384 indices.
		Vector3[] vertices = new Vector3[(n + 1) * (n + 1)];
		int[] triangles = new int[n * n * 6];
		// half centres the grid: with n = 8 and size 80, x and z run from -320 to 320.
		float half = n * size / 2;
		for (int z = 0, i = 0; z <= n; z++)
		{
			for (int x = 0; x <= n; x++, i++)
			{
				vertices[i] = new Vector3(x * size - half, 0, z * size - half);
			}
		}
		for (int z = 0, t = 0; z < n; z++)
		{
			for (int x = 0; x < n; x++, t += 6)
			{
				// v is the cell's corner in the current row; v + n + 1 is the same corner one row
				// up, and v + 1 and v + n + 2 are their neighbours along x.
				int v = z * (n + 1) + x;
				triangles[t] = v;
				triangles[t + 1] = v + n + 1;
				triangles[t + 2] = v + 1;
				triangles[t + 3] = v + 1;
				triangles[t + 4] = v + n + 1;
				triangles[t + 5] = v + n + 2;
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		return mesh;
	}
}
