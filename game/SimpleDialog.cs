/*
 * Shows a message with a single Ok button: create sets the text, and pressing Ok notifies onClosed
 * and destroys the dialog.
 */
using UnityEngine;

public class SimpleDialog : MonoBehaviour {
  private Rect buttonRect = new Rect(Screen.width / 2 - 119, Screen.height - 86, 238, 32);
  private Rect textRect = new Rect(10, 80, Screen.width - 20, 160);

  public delegate void Closed();
  public event Closed onClosed;

  public GUIStyle buttonStyle;
  public GUIStyle textStyle;

  private string text = string.Empty;

  public static SimpleDialog create(string arg) {
    GameObject go = Instantiate(Resources.Load("SimpleDialog")) as GameObject;
    SimpleDialog dialog = go.GetComponent(typeof(SimpleDialog)) as SimpleDialog;
    dialog.text = arg;
    return dialog;
  }

  void Awake() {
    useGUILayout = false;
    gameObject.name = GetType().ToString();
  }

  void OnGUI() {
    GUI.Label(textRect, text, textStyle);

    // With no onClosed subscriber the Ok button does nothing, and the dialog stays until close is
    // called.
    if (GUI.Button(buttonRect, "Ok", buttonStyle) && onClosed != null) {
      SoundManager.playOnce(SoundManager.Clip.Click);
      onClosed();
      close();
    }
  }
  
  public void close() {
    Destroy(gameObject);
  }
}
