// Scene 2, the developer's fish test: FishTest fish in SpawnerTest's box, the FPSCounter and Logs
// overlays, and a GUITouchPad over the screen whose events are reported and shown in a GUITextExt.
using UnityEngine;

/// <summary>
/// Builds a touch test scene: a camera 120 units back, a spawner filling a 50 by 25 by 50 box with
/// five FishTest copies, a spherical Target on the touch layer, and a touch pad over the whole
/// screen. Each pad event becomes one line through say, which reports it to the engine and also
/// shows it on screen.
/// </summary>
public class FishTestScene
{
	/// <summary>
	/// Set by build and read by say, so pad events reach the screen only once build has run; a
	/// second build replaces it with the new scene's text.
	/// </summary>
	static GUITextExt display;

	public static void build()
	{
		new GameObject("GUIEventParser").AddComponent(typeof(GUIEventParser));
		Prefabs.camera(null, new Vector3(0, 0, -120));

		SpawnerTest spawner = (SpawnerTest)new GameObject("SpawnerTest").AddComponent(typeof(SpawnerTest));
		spawner.fish = Prefabs.fishTest;
		spawner.size = 5;
		spawner.cubeSize = new Vector3(50, 25, 50);
		spawner.color = Color.green;
		new GameObject("FPSCounter").AddComponent(typeof(FPSCounter));
		new GameObject("Logs").AddComponent(typeof(Logs));

		GameObject target = Prefabs.obj("Target", null, new Vector3(0, -40, 0));
		target.layer = Prefabs.touchLayer;
		((SphereCollider)target.AddComponent(typeof(SphereCollider))).radius = 10;
		Prefabs.meshRenderer(target, "target", new Vector3(20, 20, 20));

		GUIText text = Prefabs.text("TouchPadText", null, "", 10, 280);
		display = (GUITextExt)text.gameObject.AddComponent(typeof(GUITextExt));
		display.color = Color.yellow;

		GUITouchPad pad = (GUITouchPad)new GameObject("TouchPad").AddComponent(typeof(GUITouchPad));
		pad.offset = Vector2.zero;
		pad.size = new Vector2(Prefabs.W, Prefabs.H);
		// 1 << 8 = 256 limits hits to touchLayer, where both Target and the FishTest prefab sit.
		pad.mask = 1 << Prefabs.touchLayer;
		pad.onTap += delegate(GameObject element, Vector3 point) { say("tap " + nameOf(element) + " at " + point); };
		pad.onTouch += delegate(GameObject element, Vector3 point) { say("touch " + nameOf(element) + " at " + point); };
		pad.onLongTouch += delegate(GameObject element, Vector3 point) { say("long touch " + nameOf(element) + " at " + point); };
		pad.onSwipe += delegate(GameObject from, GameObject to, Vector3 point) { say("swipe " + nameOf(from) + " to " + nameOf(to) + " at " + point); };
		pad.onSwipeTo += delegate(Vector3 point) { say("swipe to " + point); };
		pad.onMoved += delegate(Vector3 point, Vector3 delta) { say("moved " + point + " by " + delta); };
		pad.onZoom += delegate(float koef) { say("zoom " + koef.ToString("0.#")); };
		pad.onTouchCanceled += delegate(GameObject element) { say("touch canceled " + nameOf(element)); };
	}

	static string nameOf(GameObject go)
	{
		// A null object, for a touch that hit nothing on the mask, prints as "nothing" instead of
		// throwing.
		return go != null ? go.name : "nothing";
	}

	static void say(string line)
	{
		Engine.report("touchpad " + line);
		display.text = line;
	}
}
