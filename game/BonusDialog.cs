/*
 * Shows a full-screen IMGUI prompt that offers a free fish for posting the score, with Post, Not
 * now and No thanks buttons. A caller gets an instance from create and subscribes to onClicked.
 * When a button is pressed, the handler receives the chosen Button value, then the dialog plays a
 * click sound and destroys itself.
 */
using UnityEngine;

public class BonusDialog : MonoBehaviour {
  public enum Button {
    None,
    Post,
    Skip
  };

  /// <summary>
  /// These rects are computed from the screen size when the component is created, so a later
  /// resolution change does not move them.
  /// </summary>
  private Rect textRect = new Rect(0, 16, Screen.width, 80);
  private Rect iconRect = new Rect(Screen.width / 2 - 84, 96, 168, 104);

  private Rect postButtonRect = new Rect(Screen.width / 2 + 20, Screen.height - 86, 200, 32);
  private Rect noneButtonRect = new Rect(Screen.width / 2 - 220, Screen.height - 86, 200, 32);
  private Rect skipButtonRect = new Rect(Screen.width / 2 - 100, Screen.height - 46, 200, 32);

  public delegate void Clicked(Button arg);
  public event Clicked onClicked;

  public Texture icon;
  public GUIStyle textStyle;
  public GUIStyle buttonStyle;

  private string text = "Post your score to Facebook and unlock a new fish for free!";

  public static BonusDialog create() {
    GameObject go = Instantiate(Resources.Load("BonusDialog")) as GameObject;
    return go.GetComponent(typeof(BonusDialog)) as BonusDialog;
  }

  void Awake() {
    useGUILayout = false;
  }

  void OnGUI() {
    if (icon != null) {
      GUI.DrawTexture(iconRect, icon);
    }
    
    GUI.Label(textRect, text, textStyle);

    if (GUI.Button(postButtonRect, "Post", buttonStyle)) {
      click(Button.Post);
    }
    
    if (GUI.Button(skipButtonRect, "No thanks", buttonStyle)) {
      click(Button.Skip);
    }

    if (GUI.Button(noneButtonRect, "Not now", buttonStyle)) {
      click(Button.None);
    }
  }
  
  public void close() {
    Destroy(gameObject);
  }

  /// <summary>
  /// With no subscriber nothing happens and the dialog stays open; otherwise the handler runs
  /// before close destroys the object.
  /// </summary>
  private void click(Button arg) {
    if (onClicked != null) {
      SoundManager.playOnce(SoundManager.Clip.Click);
      onClicked(arg);
      close();
    }
  }
}
