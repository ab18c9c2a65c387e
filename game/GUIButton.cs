/*
 * Implements a touch button on a GUITexture that registers with GUIEventParser in Start and
 * receives touch phases through setEvent. Its texture switches among default, pressed,
 * highlighted, disabled, blinking and custom images according to its flags. A tap counts as a
 * click only when it began on the button and ends inside its screen rect. The cached rect must be
 * refreshed whenever the inset changes, which position and swipeByHorizontal do.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour, GUIEvent {
  public event ButtonClicked onClicked;
  public event ButtonStateChanged onButtonStateChanged;

  public int priority;
  public bool disableClickSound;
  public Texture onPressedTexture;
  public Texture noActiveTexture;
  public Texture highlightingTexture;
  public Texture blinkTexture;
  public Texture[] customTextures;

  protected Transform goTransform;
  /// <summary>
  /// The image restored after a press, blink or highlight ends; customTexture and copyTexture
  /// replace it.
  /// </summary>
  protected Texture defaultTexture;
  protected GUITexture btTexture;
  private int tick;
  /// <summary>
  /// Screen-space hit rect cached from buttonRect; it is not recomputed when the transform moves on
  /// its own.
  /// </summary>
  protected Rect rect;
  protected bool isClickable;
  protected bool isDisable;
  protected bool isBlinking;
  protected bool isHighlighting;
  protected bool isFocused;

  public Vector2 position {
    get {
      return new Vector2(btTexture.pixelInset.x, btTexture.pixelInset.y);
    }
    set {
      Rect r = btTexture.pixelInset;
      r.x = (int)value.x;
      r.y = (int)value.y;
      btTexture.pixelInset = r;
      rect = buttonRect;
    }
  }

  public float alpha {
    set {
      Color color = btTexture.color;
      color.a = value;
      btTexture.color = color;
    }
  }

  public bool show {
    get { return gameObject.active; }
    set { gameObject.SetActiveRecursively(value); }
  }

  public bool disable {
    get { return isDisable; }
    set {
      if (isDisable != value) {
        // Assigns the field first, then applies the matching texture; assigning the value the
        // button already has does nothing.
        setDisable(isDisable = value);
      }
    }
  }

  public bool clickable {
    get { return isClickable; }
    set { isClickable = value; }
  }

  public bool blinking {
    get { return isBlinking; }
    set {
      isBlinking = value;
      if (!value && !isDisable) {
        btTexture.texture = defaultTexture;
      }
    }
  }

  public bool highlighting {
    get { return isHighlighting; }
    set {
      // While the button is disabled, both the highlight flag and the texture are left unchanged.
      if (!isDisable) {
        if (isHighlighting = value) {
          btTexture.texture = highlightingTexture;
        } else {
          btTexture.texture = defaultTexture;
        }
      }
    }
  }

  public int customTexture {
    set {
      // Indices past the array end, null entries and the current default are ignored.
      if (customTextures.Length > value &&
          customTextures[value] != null &&
          defaultTexture != customTextures[value]) {
        btTexture.texture = customTextures[value];
        defaultTexture = customTextures[value];
      }
    }
  }

  private Rect buttonRect {
    get {
      // Combines the viewport-relative transform position with the pixel inset: on a 480x320
      // screen, position x 0.5 with inset x -50 gives a left edge at 240 - 50 = 190.
      return new Rect(btTexture.pixelInset.x + Screen.width * gameObject.transform.position.x,
                      btTexture.pixelInset.y + Screen.height * gameObject.transform.position.y,
                      btTexture.pixelInset.width,
                      btTexture.pixelInset.height);
    }
  }
  
  void Awake() {
    btTexture = guiTexture;
    defaultTexture = btTexture.texture;
    rect = buttonRect;
    goTransform = transform;
    isClickable = true;
    isDisable = false;
    isHighlighting = false;
    isBlinking = false;
    isFocused = false;
  }
  
  void Start() {
    // Registration happens in Start, after every Awake, so the rect and texture are ready;
    // addElement ignores the call if the parser has not run Awake yet.
    GUIEventParser.addElement(this);
    onStart();
  }

  void FixedUpdate() {
    if (!isDisable && isClickable && !highlighting && isBlinking) {
      // Swaps between the default and blink textures every eighth fixed step; highlighting or
      // disabling pauses the cycle.
      if (tick++ % 8 == 0) {
        btTexture.texture = btTexture.texture == defaultTexture ? blinkTexture : defaultTexture;
      }
    }
  }

  public void destroy() {
    GUIEventParser.removeElement(this);
    Destroy(gameObject);
  }

  public void swipeByHorizontal() {
    Vector3 v = transform.localPosition;
    // Mirrors the button across the screen's vertical centre: x 0.2 becomes 0.8, and an inset of x
    // 10, width 40 becomes x -50, so the image sits on the mirrored side.
    transform.localPosition = new Vector3(1 - v.x, v.y, v.z);

    Rect r = btTexture.pixelInset;
    r.x *= -1;
    r.x -= r.width;
    btTexture.pixelInset = r;
    rect = buttonRect;
  }

  public int getPriority() {
    return priority;
  }
  
  public Rect getRect() {
    // An inactive, disabled or unclickable button reports an empty rect, so the parser's Contains
    // test never selects it.
    return gameObject.active && !isDisable && isClickable ? rect : new Rect(0, 0, 0, 0);
  }

  public bool setEvent(int fingerId, TouchPhase phase, Vector2 position, Vector2 delta) {
    // Returning false lets the parser offer the event to the next element; returning true claims
    // the event even if nothing changed.
    if (btTexture == null || isDisable) {
      return false;
    }

    switch (phase) {
      case TouchPhase.Began:
        if (onPressedTexture != null) {
          btTexture.texture = onPressedTexture;
        }
        isFocused = true;

        if (onButtonStateChanged != null) {
          onButtonStateChanged(ButtonState.Down);
        }
        break;
      case TouchPhase.Moved:
      case TouchPhase.Stationary:
        if (isFocused) {
          // Dragging out restores the idle image and reports Up; dragging back in re-presses only
          // when a pressed texture exists.
          if (getRect().Contains(position)) {
            if (onPressedTexture != null && btTexture.texture != onPressedTexture) {
              btTexture.texture = onPressedTexture;

              if (onButtonStateChanged != null) {
                onButtonStateChanged(ButtonState.Down);
              }
            }
          } else if (btTexture.texture != (highlighting && highlightingTexture != null ? highlightingTexture : defaultTexture)) {
            btTexture.texture = highlighting && highlightingTexture != null ? highlightingTexture : defaultTexture;

            if (onButtonStateChanged != null) {
              onButtonStateChanged(ButtonState.Up);
            }
          }
        }
        break;
      case TouchPhase.Ended:
      case TouchPhase.Canceled:
        if (isFocused) {
          // Up is reported unless dragging out already did so (only a pressed texture is undone).
          bool down = onPressedTexture == null || btTexture.texture == onPressedTexture;
          btTexture.texture = highlighting && highlightingTexture != null ? highlightingTexture : defaultTexture;
          if (down && onButtonStateChanged != null) {
            onButtonStateChanged(ButtonState.Up);
          }

          // The click fires only when the touch ends inside the hit rect, so sliding off or a
          // cancelled touch does not click; focus is cleared either way.
          if (phase == TouchPhase.Ended && getRect().Contains(position)) {
            if (onClicked != null) {
              if (!disableClickSound) {
                SoundManager.playOnce(SoundManager.Clip.Click);
              }
              onClicked();
            }
          }

          isFocused = false;
        }
        break;
    }

    return true;
  }

  public Texture getDefaultTexture() {
    return defaultTexture;
  }

  public void copyTexture(GUIButton button) {
    onPressedTexture = button.onPressedTexture;
    noActiveTexture = button.noActiveTexture;
    highlightingTexture = button.highlightingTexture;
    defaultTexture = button.getDefaultTexture();
    refreshTexture();
  }

  private void refreshTexture() {
    if (isDisable && noActiveTexture != null) {
      btTexture.texture = noActiveTexture;
    } else if (isHighlighting && highlightingTexture != null) {
      btTexture.texture = highlightingTexture;
    } else {
      btTexture.texture = defaultTexture;
    }
  }

  protected virtual void onStart() {
  }

  protected virtual void setDisable(bool value) {
    if (value) {
      if (noActiveTexture != null) {
        btTexture.texture = noActiveTexture;
      }
    } else {
      btTexture.texture = isHighlighting && highlightingTexture != null ? highlightingTexture : defaultTexture;
    }
  }
}
