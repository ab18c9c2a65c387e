/*
 * Full-screen "Loading..." label created from the "Loading" prefab in Resources. The rect takes
 * the screen size when the component is constructed, and close destroys the object.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	public GUIStyle
		textStyle;
	
	Rect
		rect = new Rect(0, 0, Screen.width, Screen.height);
	

	string
		text = "Loading...";
	
	public static Loading create()
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("Loading"));
		
		return (Loading)go.GetComponent(typeof(Loading));
	}
	
	void Awake()
	{
		useGUILayout = false;
		
		// Renames the prefab clone to the type name.
		gameObject.name = this.GetType().ToString();
	}
	
	private void OnGUI()
	{
		GUI.Label(rect, text, textStyle);
	}

	public void close()
	{
		Destroy(gameObject);
	}
}
