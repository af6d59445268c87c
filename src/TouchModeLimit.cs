/*
 * Rotates the object with one-finger drags inside a window around its pose at the first press: ±60
 * degrees about local Y and ±40 about local X. Two-finger pinches scale it between 0.5 and 2 times
 * the scale read at that press. Each later press reads the angles again and shifts them by 360
 * where needed, so they fall in the same range as the bounds.
 */
using UnityEngine;

public class TouchModeLimit : MonoBehaviour {
  private Touch oldTouch1;
  private Touch oldTouch2;

  private float scaleOriginalX;
  private float scaleBase = 0.002f;
  private float scaleMax = 2f;
  private float scaleMin = 0.5f;
  private float moveSpeed = 2;

  private float minAngleY, maxAngleY;
  private float minAngleX, maxAngleX;
  private float rotationY = 0;
  private float rotationX = 0;
  private float fx;
  private float fy;

  /// <summary>
  /// Multiplies vertical drags; SetXY sets it from the roll.
  /// </summary>
  private float baseZ = 1;
  /// <summary>
  /// Makes only the first press set the bounds and the base scale.
  /// </summary>
  private bool firstTouchDown = true;

  void Start() {
    UpdateLimit();
  }

  /// <summary>
  /// A roll below 180 sets baseZ to -1, which flips the sign of vertical drags.
  /// </summary>
  void SetXY() {
    if (transform.localEulerAngles.z < 180) {
      rotationX = transform.localEulerAngles.y;
      baseZ = -1;
    } else {
      rotationX = transform.localEulerAngles.y;
      baseZ = 1;
    }

    rotationY = transform.localEulerAngles.x;
  }

  /// <summary>
  /// The bounds and the start scale are set from the first press only; later presses re-read the
  /// angles through SetXY but keep these bounds.
  /// </summary>
  void UpdateLimit() {
    scaleOriginalX = transform.localScale.x;
    SetXY();
    // Example: with a pitch of 10 and a yaw of 20, pitch may range from -30 to 50 and yaw from -40
    // to 80.
    minAngleY = rotationY - 40;
    maxAngleY = rotationY + 40;
    minAngleX = rotationX - 60;
    maxAngleX = rotationX + 60;
  }

  void Update() {
    if (Input.touchCount <= 0) {
      return;
    }
    // A press only reads the angles and returns, so the first frame of a drag does not rotate.
    if (Input.GetMouseButtonDown(0)) {
      if (firstTouchDown) {
        UpdateLimit();
        firstTouchDown = false;
      } else {
        SetXY();
      }

      // Euler angles read back in 0 to 360. Example: with yaw bounds -50 to 70, a reading of 350
      // becomes -10, which is inside the window, so Clamp doesn't snap it to an edge.
      if (rotationX - 1 > maxAngleX) {
        rotationX = rotationX - 360;
      } else if (rotationX + 1 < minAngleX) {
        rotationX = rotationX + 360;
      }

      if (rotationY - 1 > maxAngleY) {
        rotationY = rotationY - 360;
      } else if (rotationY + 1 < minAngleY) {
        rotationY = rotationY + 360;
      }
      return;
    }

    if (Input.touchCount == 1 && Input.GetMouseButton(0)) {
      // A drag to the right lowers the yaw, at 2 degrees per pixel, clamped to the first-press
      // window.
      rotationX = rotationX - Input.GetTouch(0).deltaPosition.x * moveSpeed;
      rotationX = Mathf.Clamp(rotationX, minAngleX, maxAngleX);
      // baseZ flips the pitch direction when the roll is below 180.
      rotationY = rotationY + Input.GetTouch(0).deltaPosition.y * moveSpeed * baseZ;
      rotationY = Mathf.Clamp(rotationY, minAngleY, maxAngleY);
      transform.localEulerAngles = new Vector3(rotationY, rotationX, transform.localEulerAngles.z);
      return;
    }

    if (Input.touchCount < 2) {
      return;
    }

    Touch newTouch1 = Input.GetTouch(0);
    Touch newTouch2 = Input.GetTouch(1);

    // When the second finger lands, both touches are stored as the baseline and no scaling happens
    // that frame.
    if (newTouch2.phase == TouchPhase.Began) {
      oldTouch2 = newTouch2;
      oldTouch1 = newTouch1;
      return;
    }

    float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
    float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
    float offset = newDistance - oldDistance;
    float scaleFactor = offset * scaleBase;

    Vector3 localScale = transform.localScale;
    Vector3 scale = new Vector3(localScale.x * (1 + scaleFactor), localScale.y * (1 + scaleFactor), localScale.z * (1 + scaleFactor));
    // scaleOriginalX is read with the bounds on the first press, so the 0.5× to 2× window bounds
    // the total over successive pinches.
    float scaleMulti = scale.x / scaleOriginalX;

    if (scaleMulti > scaleMin && scaleMulti < scaleMax) {
      transform.localScale = scale;
    }
    oldTouch1 = newTouch1;
    oldTouch2 = newTouch2;
  }
}
