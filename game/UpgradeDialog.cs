/*
 * Asks the player to confirm an upgrade, with a text block, a corner back button that fires
 * onClosed and an Upgrade button that fires onConfirm. Either path plays a click and destroys the
 * dialog, but only when that event has a subscriber.
 */
using UnityEngine;

public class UpgradeDialog : MonoBehaviour {
  private Rect buttonBackRect = new Rect(2, 2, 48, 48);
  private Rect buttonUpgradeRect = new Rect(Screen.width / 2 - 119, Screen.height - 86, 238, 32);
  private Rect textRect = new Rect(10, 80, Screen.width - 20, 160);

  public delegate void Closed();
  public event Closed onClosed;

  public delegate void Confirm();
  public event Confirm onConfirm;

  public GUIStyle buttonBackStyle;
  public GUIStyle buttonUpgradeStyle;
  public GUIStyle textStyle;

  private string text = string.Empty;

  public static UpgradeDialog create(string arg) {
    GameObject go = Instantiate(Resources.Load("UpgradeDialog")) as GameObject;
    UpgradeDialog dialog = go.GetComponent(typeof(UpgradeDialog)) as UpgradeDialog;
    dialog.text = arg;
    return dialog;
  }

  void Awake() {
    useGUILayout = false;
    gameObject.name = GetType().ToString();
  }
  
  void OnGUI() {
    GUI.Label(textRect, text, textStyle);
    
    // The back button has no caption, so its look comes entirely from buttonBackStyle.
    if (GUI.Button(buttonBackRect, string.Empty, buttonBackStyle) && onClosed != null) {
      SoundManager.playOnce(SoundManager.Clip.Click);
      onClosed();
      close();
    }
    if (GUI.Button(buttonUpgradeRect, "Upgrade", buttonUpgradeStyle) && onConfirm != null) {
      SoundManager.playOnce(SoundManager.Clip.Click);
      onConfirm();
      close();
    }
  }
  
  public void close() {
    Destroy(gameObject);
  }
}
