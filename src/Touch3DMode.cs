/*
 * Scales the object with two-finger pinches, within 0.5 to 3 times its scale at Start. One-finger
 * drags rotate it about two world axes set by UpdateAxis. Nothing responds until
 * SetTouchEnable(true).
 */
using UnityEngine;

public class Touch3DMode : MonoBehaviour {
  private Touch oldTouch1;
  private Touch oldTouch2;

  private float scaleOriginalX;
  private float scaleBase = 0.002f;
  private float scaleMax = 3f;
  private float scaleMin = 0.5f;
  private float moveSpeed = 2;

  private bool enable;

  /// <summary>
  /// The drag axes; they start as zero vectors and only change through UpdateAxis.
  /// </summary>
  private Vector3 xAxis;
  private Vector3 yAxis;

  void Start() {
    scaleOriginalX = transform.localScale.x;
  }

  public void SetTouchEnable(bool enable) {
    this.enable = enable;
  }

  public void UpdateAxis() {
    // Takes a snapshot of the current right and down directions. Later rotations don't move the
    // axes until this is called again.
    UpdateAxis(transform.right, -transform.up);
  }

  public void UpdateAxis(Vector3 x, Vector3 y) {
    xAxis = x;
    yAxis = y;
  }


  void Update() {
    if (!enable) {
      return;
    }

    if (Input.touchCount <= 0) {
      return;
    }

    // A vertical drag turns about xAxis and a horizontal one about yAxis, at 2 degrees per pixel.
    // The frame then returns before the pinch code.
    if (Input.touchCount == 1 && Input.GetMouseButton(0)) {
      transform.Rotate(xAxis, Input.GetTouch(0).deltaPosition.y * moveSpeed, Space.World);
      transform.Rotate(yAxis, Input.GetTouch(0).deltaPosition.x * moveSpeed, Space.World);
      return;
    }

    if (Input.touchCount < 2) {
      return;
    }

    Touch newTouch1 = Input.GetTouch(0);
    Touch newTouch2 = Input.GetTouch(1);

    // When the second finger lands, the pair is stored as the baseline and that frame does no
    // scaling.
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
    float scaleMulti = scale.x / scaleOriginalX;

    // The ratio is taken against the Start scale, so repeated pinches together stay inside the
    // window, and a step that would cross it is dropped.
    if (scaleMulti > scaleMin && scaleMulti < scaleMax) {
      transform.localScale = scale;
    }
    oldTouch1 = newTouch1;
    oldTouch2 = newTouch2;
  }
}
