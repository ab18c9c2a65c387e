/*
 * Draws a grid of IMGUI text buttons inside the area of the GameObject's GUITexture, which itself
 * is hidden. Each index is drawn as a button, or as a label when its state is Disable, and clicks
 * report the index through onClicked. removeButton rebuilds the rects from the new text count
 * and drops the removed button's state, so the later states move with their texts.
 */
using UnityEngine;
using System.Collections;

public class GUIButtonsGrid : MonoBehaviour {
  public enum ButtonState {
    Normal,
    Disable
  }
  public delegate void Clicked(int index);
  public event Clicked onClicked;

  public GUIStyle buttonStyle;
  public GUIStyle buttonDisableStyle;
  public string[] buttonsText;

  public Vector2 buttonSize;
  public Vector2 offset;
  public int cols;
  private Color guiColor;
  private Rect[] buttonsRect;
  private ButtonState[] buttonsState;

  public float alpha {
    get { return guiColor.a; }
    set { guiColor.a = value; }
  }

  public bool show {
    get { return gameObject.active; }
    set { gameObject.SetActiveRecursively(value);  }
  }

  void Awake() {
    useGUILayout = false;
    // Captures the current GUI colour so that alpha changes only its transparency; at alpha 0
    // nothing is drawn.
    guiColor = GUI.color;
    guiTexture.enabled = false;

    // Keeps the divisions by cols in createButtonsRect away from zero.
    if (cols < 1) {
      cols = 1;
    }
    buttonsRect = createButtonsRect(buttonsText.Length);
    buttonsState = new ButtonState[buttonsText.Length];
  }
  
  void OnGUI() {
    if (alpha > 0) {
      GUI.color = guiColor;

      for (int i=0; i < buttonsRect.Length; i++) {
        switch (buttonsState[i]) {
          case ButtonState.Normal:
            if (GUI.Button(buttonsRect[i], buttonsText[i], buttonStyle)) {
              if (onClicked != null) {
                SoundManager.playOnce(SoundManager.Clip.Click);
                onClicked(i);
              }
            }
            break;
          case ButtonState.Disable:
            GUI.Label(buttonsRect[i], buttonsText[i], buttonDisableStyle);
            break;
        }
      }
    }
  }

  private Rect[] createButtonsRect(int count) {
    Rect[] rect = new Rect[count];
    // Converts the GUITexture inset to screen pixels, with y measured upward as GUITexture does.
    Rect r = new Rect(guiTexture.pixelInset.x + Screen.width * gameObject.transform.position.x,
                      guiTexture.pixelInset.y + Screen.height * gameObject.transform.position.y,
                      guiTexture.pixelInset.width,
                      guiTexture.pixelInset.height);
    Vector2 size = buttonSize;

    if (size == Vector2.zero) {
      // With no fixed size the cells share the area: width 300, 3 columns and offset x 5 give
      // 300/3 - 10 = 90 pixels per button.
      size = new Vector2(r.width / cols - offset.x * 2, r.height / ((count + cols - 1) / cols) - offset.y * 2);
    } else {
      // With a fixed size, the grid height is the row count times the padded cell height, and the
      // grid is centred vertically in the area.
      float height = (size.y + offset.y * 2) * ((count + cols - 1) / cols);

      r.y += r.height / 2 - height / 2;
      r.height = height;
    }

    int y = -1;
    int x = 0;
    for (int i=0; i < rect.Length; i++) {
      x = i % cols;
      y += x == 0 ? 1 : 0;
      // A new row starts when the column index wraps to 0; Screen.height - r.height - r.y flips
      // the bottom-up area into IMGUI's top-down coordinates.
      rect[i] = new Rect(r.x + offset.x + x * (offset.x * 2 + size.x), Screen.height - r.height - r.y + y * (offset.y * 2 + size.y), size.x, size.y);
    }

    return rect;
  }

  public void setButtonState(int buttonIndex, ButtonState state) {
    // Indices past the end are ignored.
    if (buttonIndex < buttonsState.Length) {
      buttonsState[buttonIndex] = state;
    }
  }

  public void disableAllFrom(int buttonIndex) {
    if (buttonIndex < buttonsState.Length) {
      for (int i = buttonIndex; i < buttonsState.Length; i++) {
        buttonsState[i] = ButtonState.Disable;
      }
    }
  }

  public void removeButton(int index) {
    System.Collections.ArrayList arrList = new System.Collections.ArrayList(buttonsText);
    // RemoveAt throws for an index outside the list.
    arrList.RemoveAt(index);
    removeButtonState(index);

    buttonsText = (string[])arrList.ToArray(typeof(string));
    buttonsRect = createButtonsRect(buttonsText.Length);
  }

  public void removeButton(string name) {
    System.Collections.ArrayList arrList = new System.Collections.ArrayList(buttonsText);
    for (int i=0; i < buttonsText.Length; i++) {
      if (buttonsText[i] == name) {
        arrList.RemoveAt(i);
        removeButtonState(i);
        break;
      }
    }

    buttonsText = (string[])arrList.ToArray(typeof(string));
    buttonsRect = createButtonsRect(buttonsText.Length);
  }

  private void removeButtonState(int index) {
    System.Collections.ArrayList stateList = new System.Collections.ArrayList(buttonsState);
    stateList.RemoveAt(index);
    buttonsState = (ButtonState[])stateList.ToArray(typeof(ButtonState));
  }
}
