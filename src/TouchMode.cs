/*
 * Rotates the object with one-finger drags by rewriting its local Euler angles, and scales it with
 * two-finger pinches, within 0.5 to 2 times its scale at Start.
 */
using UnityEngine;

public class TouchMode : MonoBehaviour {
  private Touch oldTouch1;
  private Touch oldTouch2;

  private float scaleOriginalX;
  private float scaleBase = 0.002f;
  private float scaleMax = 2f;
  private float scaleMin = 0.5f;
  private float moveSpeed = 2;

  /// <summary>
  /// rotationX holds the local Y angle and rotationY the local X angle.
  /// </summary>
  private float rotationY = 0;
  private float rotationX = 0;
  private float fx;
  private float fy;

  void Start() {
    scaleOriginalX = transform.localScale.x;
    rotationX = transform.localEulerAngles.y;
    rotationY = transform.localEulerAngles.x;
  }

  void Update() {
    if (Input.touchCount <= 0) {
      return;
    }

    // The angles are read again on each press, so drags continue from the transform's actual pose
    // even if something else rotated it.
    if (Input.GetMouseButtonDown(0)) {
      rotationX = transform.localEulerAngles.y;
      rotationY = transform.localEulerAngles.x;
    }

    if (Input.touchCount == 1 && Input.GetMouseButton(0)) {
      // Example: Mouse X of 3 adds 6 degrees about local Y. The Z angle is kept as it is.
      rotationX = rotationX + Input.GetAxis("Mouse X") * moveSpeed;
      rotationY = rotationY + Input.GetAxis("Mouse Y") * moveSpeed;
      transform.localEulerAngles = new Vector3(rotationY, rotationX, transform.localEulerAngles.z);
      return;
    }

    if (Input.touchCount < 2) {
      return;
    }

    Touch newTouch1 = Input.GetTouch(0);
    Touch newTouch2 = Input.GetTouch(1);

    // When the second finger lands, the pair becomes the baseline for later distance changes.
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
    // Example: with a Start scale of 1, a 100-pixel spread gives 1.2, which stays within 0.5 to 2;
    // a result outside that range leaves the scale unchanged.
    float scaleMulti = scale.x / scaleOriginalX;

    if (scaleMulti > scaleMin && scaleMulti < scaleMax) {
      transform.localScale = scale;
    }

    oldTouch1 = newTouch1;
    oldTouch2 = newTouch2;
  }
}
