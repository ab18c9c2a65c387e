/*
 * Draws the game-over screen over a full-screen GUITexture, offering Exit and, when allowed,
 * Continue in place of the GameOver label. Callers create it through create(bool), subscribe to
 * onClicked and call close themselves, because neither button destroys the dialog.
 */
using UnityEngine;

public class GameOverDialog : MonoBehaviour {
  public enum Button {
    Continue,
    Exit
  };
  public delegate void Clicked(Button button);
  public event Clicked onClicked;
  public GUIStyle buttonStyle;
  public GUIStyle textStyle;
  
  private static readonly string TEXT = "GameOver";
  private static readonly string CONTINUE = "Continue";
  private static readonly string EXIT = "Exit";
  private bool showContinueButton;
  
  private Rect textRect = new Rect(0, 0, Screen.width, Screen.height * 0.75f);
  private Rect btContinueRect = new Rect(Screen.width / 2 - 119, Screen.height * 0.625f, 238, 32);
  private Rect btExitRect = new Rect(Screen.width / 2 - 119, Screen.height * 0.75f, 238, 32);

  public bool isCanContinue {
    set {
      showContinueButton = value;
    }
  }
  
  /// <summary>
  /// The flag is set right after instantiation, so the first OnGUI already sees it; the
  /// parameterless overload leaves it false and shows the label.
  /// </summary>
  public static GameOverDialog create(bool isCanContinue) {
    GameOverDialog dialog = create();
    dialog.isCanContinue = isCanContinue;
    return dialog;
  }
  
  public static GameOverDialog create() {
    GameObject  go = Instantiate(Resources.Load("GameOverDialog")) as GameObject;
    go.name = "GameOverDialog";
    return go.GetComponent(typeof(GameOverDialog)) as GameOverDialog;
  }

  void Awake() {
    useGUILayout = false;
    // Stretches the GUITexture over the whole screen as the dialog backdrop.
    guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
  }

  void OnGUI() {
    // Continue and the GameOver label share the upper area, and only one of them is drawn each
    // frame.
    if (showContinueButton) {
      if (GUI.Button(btContinueRect, CONTINUE, buttonStyle)) {
        if (onClicked != null) {
          SoundManager.playOnce(SoundManager.Clip.Click);
          onClicked(Button.Continue);
        }
      }
    } else {
      GUI.Label(textRect, TEXT, textStyle);
    }

    if (GUI.Button(btExitRect, EXIT, buttonStyle)) {
      if (onClicked != null) {
        SoundManager.playOnce(SoundManager.Clip.Click);
        onClicked(Button.Exit);
      }
    }
  }
  
  public void close() {
    Destroy(gameObject);
  }
}
