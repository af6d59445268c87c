/*
 * Rotates the object with one-finger drags and scales it with two-finger pinches, adding the
 * change in finger distance divided by 100 to each axis.
 */
using UnityEngine;

public class Roiton : MonoBehaviour {

  private Touch oldTouch1;  //上次触摸点1(手指1)
  private Touch oldTouch2;  //上次触摸点2(手指2)

  // Use this for initialization
  void Start() {

  }

  // Update is called once per frame
  void Update() {
    if (Input.touchCount > 0) {
      if (Input.touchCount == 1) {
        Vector2 delta = Input.GetTouch(0).deltaPosition;
        // A horizontal drag turns it about world down and a vertical drag about world right, one
        // degree per pixel.
        transform.Rotate(Vector3.down * delta.x, Space.World);
        transform.Rotate(Vector3.right * delta.y, Space.World);
      }

      if (Input.touchCount < 2) {
        return;
      }

      Touch newTouch1 = Input.GetTouch(0);
      Touch newTouch2 = Input.GetTouch(1);

      // When the second finger lands, both touches become the baseline and no scaling happens that
      // frame.
      if (newTouch2.phase == TouchPhase.Began) {
        oldTouch2 = newTouch2;
        oldTouch1 = newTouch1;
        return;
      }
      float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);

      //两个手指头位置最新位置
      float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

      // Example: fingers moving 50 pixels farther apart add 0.5 to each axis; if the result is at
      // or below 0.3 on any axis, the step is skipped.
      float offset = newDistance - oldDistance;

      //放大因子， 一个像素按 0.01倍来算(100可调整)  
      float scaleFactor = offset / 100f;

      Vector3 localScale = transform.localScale;
      Vector3 scale = new Vector3(localScale.x + scaleFactor, localScale.y + scaleFactor, localScale.z + scaleFactor);

      if (scale.x > 0.3f && scale.y > 0.3f && scale.z > 0.3f) {
        transform.localScale = scale;
      }

      oldTouch1 = newTouch1;
      oldTouch2 = newTouch2;
    }
  }
}
