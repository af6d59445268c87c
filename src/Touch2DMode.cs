/*
 * Scales the object with two-finger pinches while enabled, multiplying by 1 plus 0.002 per pixel
 * of change in finger distance, and keeps the scale between 0.5 and 3 times its value at Start.
 */
using UnityEngine;

public class Touch2DMode : MonoBehaviour {
  private Touch oldTouch1;
  private Touch oldTouch2;

  private float scaleOriginalX;
  private float scaleBase = 0.002f;
  private float scaleMax = 3f;
  private float scaleMin = 0.5f;
  private float moveSpeed = 2;

  /// <summary>
  /// False until SetTouchEnable(true) is called, so pinches do nothing by default.
  /// </summary>
  private bool enable;

  void Start() {
    scaleOriginalX = transform.localScale.x;
  }

  public void SetTouchEnable(bool enable) {
    this.enable = enable;
  }

  void Update() {
    if (!enable) {
      return;
    }

    if (Input.touchCount < 2) {
      return;
    }

    Touch newTouch1 = Input.GetTouch(0);
    Touch newTouch2 = Input.GetTouch(1);

    // The second finger's first frame only stores the baseline pair.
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

    // Example: from a start scale of 1, a 100-pixel spread gives 1.2. A step whose result reaches
    // 0.5× or 3× is dropped whole rather than clamped.
    if (scaleMulti > scaleMin && scaleMulti < scaleMax) {
      transform.localScale = scale;
    }

    oldTouch1 = newTouch1;
    oldTouch2 = newTouch2;
  }
}
