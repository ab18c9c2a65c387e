/*
 * Routes touches, or mouse clicks in the macOS editor, to registered GUIEvent elements by hit
 * rect. Elements are tried in ascending getPriority order, and routing stops at the first one that
 * accepts the event. On devices, a finger that lands on an element stays bound to it in fingers
 * until that touch ends or is cancelled, or the element is removed, so later phases go there even
 * outside its rect. All state is static and set up in Awake.
 */
using UnityEngine;
using System.Collections;

public class GUIEventParser : MonoBehaviour {
  /// <summary>
  /// fingers is sized from this value in Awake, so touches with a fingerId at or above it are
  /// ignored.
  /// </summary>
  public static int FINGERS = 5;
  private static GUIEvent[] elements;
  private static GUIEvent[] fingers;
  private static GUIEventParser guiEventParser;

  /// <summary>
  /// Disabling the component stops Update, so no events are routed; the property needs a parser
  /// that has already run Awake.
  /// </summary>
  public static bool disable {
    get { return !guiEventParser.enabled; }
    set { guiEventParser.enabled = !value; }
  }
  
  void Awake() {
    guiEventParser = this;
    elements = new GUIEvent[0];
    fingers = new GUIEvent[FINGERS];
  }

  void Update() {
    // The editor path tests each element's rect again on every phase and keeps no finger binding;
    // holding Left Shift sends a second copy as finger 1 to imitate a two-finger touch.
    if (Application.platform == RuntimePlatform.OSXEditor) {
      if (Input.GetMouseButtonDown(0)) {
        foreach (GUIEvent element in elements) {
          if (element != null) {
            if (element.getRect().Contains(Input.mousePosition)) {
              Vector2 delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));

              if (element.setEvent(0, TouchPhase.Began, Input.mousePosition, delta)) {
                break;
              }
            }
          }
        }
        
        if (Input.GetKey(KeyCode.LeftShift)) {
          foreach (GUIEvent element in elements) {
            if (element != null) {
              if (element.getRect().Contains(Input.mousePosition)) {
                Vector2 delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));

                if (element.setEvent(1, TouchPhase.Began, Input.mousePosition, delta)) {
                  break;
                }
              }
            }
          }
        }
      }

      if (Input.GetMouseButtonUp(0)) {
        foreach (GUIEvent element in elements) {
          if (element != null) {
            if (element.getRect().Contains(Input.mousePosition)) {
              Vector2 delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));

              if (element.setEvent(0, TouchPhase.Ended, Input.mousePosition, delta)) {
                break;
              }
            }
          }
        }
        
        if (Input.GetKey(KeyCode.LeftShift)) {
          foreach (GUIEvent element in elements) {
            if (element != null) {
              if (element.getRect().Contains(Input.mousePosition)) {
                Vector2 delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
                
                if (element.setEvent(1, TouchPhase.Ended, Input.mousePosition, delta)) {
                  break;
                }
              }
            }
          }
        }
      }

      // The held-button check also runs on the press frame; a zero mouse delta maps to Stationary
      // and any motion to Moved, while the shift copy always reports Moved.
      if (Input.GetMouseButton(0)) {
        foreach (GUIEvent element in elements) {
          if (element != null) {
            if (element.getRect().Contains(Input.mousePosition)) {
              Vector2 delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
              
              if (element.setEvent(0, delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved, Input.mousePosition, delta)) {
                break;
              }
            }
          }
        }
        
        if (Input.GetKey(KeyCode.LeftShift)) {
          foreach (GUIEvent element in elements) {
            if (element != null) {
              if (element.getRect().Contains(Input.mousePosition)) {
                Vector2 delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
                
                if (element.setEvent(1, TouchPhase.Moved, Input.mousePosition, delta)) {
                  break;
                }
              }
            }
          }
        }
      }
    } else {
      foreach (Touch touch in Input.touches) {
        if (touch.fingerId < FINGERS) {
          // A bound finger receives every phase without a rect test, and its binding is cleared
          // when the touch ends or is cancelled.
          if (fingers[touch.fingerId] != null) {
            fingers[touch.fingerId].setEvent(touch.fingerId, touch.phase, touch.position, touch.deltaPosition);

            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
              fingers[touch.fingerId] = null;
            }
          } else {
            foreach (GUIEvent element in elements) {
              if (element != null) {
                if (element.getRect().Contains(touch.position)) {
                  if (element.setEvent(touch.fingerId, touch.phase, touch.position, touch.deltaPosition)) {
                    // A finger is bound only when an element accepts the event, so a touch that
                    // missed every element is tested against the rects again on each later phase.
                    fingers[touch.fingerId] = element;

                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                      fingers[touch.fingerId] = null;
                    }
                    break;
                  }
                }
              }
            }
          }
        }
      }
    }
  }

  public static void addElement(GUIEvent arg) {
    if (elements != null) {
      // Builds a new array, so a foreach already running over the old one is not disturbed, then
      // re-sorts.
      System.Collections.ArrayList arrList = new System.Collections.ArrayList(elements);
      arrList.Add(arg);
      elements = (GUIEvent[])arrList.ToArray(typeof(GUIEvent));
      sort();
    }
  }

  public static void removeElement(GUIEvent arg) {
    if (elements != null) {
      System.Collections.ArrayList arrList = new System.Collections.ArrayList(elements);
      arrList.Remove(arg);
      elements = (GUIEvent[])arrList.ToArray(typeof(GUIEvent));

      for (int i = 0; i < fingers.Length; i++) {
        if (fingers[i] == arg) {
          fingers[i] = null;
        }
      }
    }
  }

  private static void sort() {
    if (elements != null) {
      for (int i = 0; i < elements.Length-1; i++) {
        // Swaps each out-of-order pair and restarts from the beginning (i = -1 becomes 0 after the
        // increment), so priorities 3,1,2 become 1,3,2 and then 1,2,3; equal priorities keep their
        // insertion order.
        if (elements[i].getPriority() > elements[i+1].getPriority()) {
          GUIEvent temp = elements[i];
          elements[i] = elements[i+1];
          elements[i+1] = temp;
          i = -1;
        }
      }
    }
  }
}
