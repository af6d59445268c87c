using UnityEngine;
using System;

/// <summary>
/// A drag turns the object about its own Y axis; a pinch or the scroll wheel scales it.
/// </summary>
public class Move : MonoBehaviour {
  private Vector2 oldPosition1;
  private Vector2 oldPosition2;

  private DateTime oldTime;
  private DateTime nowTime;
  public float xRotation = 0f;
  public float yRotation = 0f;
  private float xSpeed = 150.0f; //拖拽速度
  public float yMaxLimit = 45f;
  public float yMinLimit = -45f;
  public Transform obj;
  // Use this for initialization

  void Start() {
    Vector3 angles = transform.eulerAngles;
    xRotation = angles.y;
    yRotation = angles.x;

    // Make the rigid body not change rotation
    if (GetComponent<Rigidbody>()) {
      GetComponent<Rigidbody>().freezeRotation = true;
    }
    oldTime = DateTime.Now;
  }

  void Update() {
    nowTime = DateTime.Now;
    TimeSpan start = new TimeSpan(oldTime.Ticks);
    TimeSpan end = new TimeSpan(nowTime.Ticks);
    TimeSpan second = end.Subtract(start).Duration();

    if (second.Seconds > 8 && !Input.anyKey) {
      oldTime = DateTime.Now;
    }

    // Touch drives it only on iOS and Android; elsewhere the mouse rotates and the wheel scales.
    if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {

      if (Input.touchCount == 1) {
        if (Input.GetTouch(0).phase == TouchPhase.Moved) {
          yRotate();
        }
      }

      if (Input.touchCount > 1) {
        // The second finger has just landed: its positions start this pinch.
        if (Input.GetTouch(1).phase == TouchPhase.Began) {
          oldPosition1 = Input.GetTouch(0).position;
          oldPosition2 = Input.GetTouch(1).position;
        }
        if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved) {
          ScaleZoom();
        }
      }


    } else {
      if (Input.GetMouseButton(0)) {
        yRotate();
      }
      // The wheel adds to scale rather than multiplying it, so each step changes it by the same
      // amount at any size; a step that would take it to zero or below is dropped.
      float scaleDelta = Input.GetAxis("Mouse ScrollWheel") * 1.025f;
      if (transform.localScale.x + scaleDelta > 0) {
        transform.localScale += new Vector3(scaleDelta, scaleDelta, scaleDelta);
      }

    }
  }

  //判断双指是不是放大  
  bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2) {
    // Compares the distance between the fingers before and after the move.
    float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
    float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
    if (leng1 < leng2) {
      return true;
    } else {
      return false;
    }
  }

  //角度范围
  static float ClampAngle(float angle, float min, float max) {
    // Wraps the angle into the range -180 to 180 before clamping; e.g. 200 becomes -160.
    if (angle <= -180f)
      angle += 360;
    if (angle >= 180f)
      angle -= 360;
    return Mathf.Clamp(angle, min, max);
  }

  //y轴旋转
  private void yRotate() {
    // Holds only this frame's drag, mouse X times 150, not an accumulated angle; the turn is
    // scaled by frame time.
    xRotation = Input.GetAxis("Mouse X") * xSpeed;
    transform.Rotate(Vector3.up * -xRotation * Time.deltaTime, Space.Self);
  }

  //大小缩放
  private void ScaleZoom() {
    Vector2 tempPosition1 = Input.GetTouch(0).position;
    Vector2 tempPosition2 = Input.GetTouch(1).position;

    // Each moving pinch frame scales by 1.025 either way: 1 becomes 1.025 when spreading and about
    // 0.976 when pinching. The old positions are taken when the second finger lands.
    if (isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2)) {
      float tempScale = transform.localScale.x;
      float scale = tempScale * 1.025f;
      transform.localScale = new Vector3(scale, scale, scale);
    } else {
      float tempScale = transform.localScale.x;
      float scale = tempScale / 1.025f;
      transform.localScale = new Vector3(scale, scale, scale);
    }
    oldPosition1 = tempPosition1;
    oldPosition2 = tempPosition2;
  }
}
