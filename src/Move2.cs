/*
 * Tilts the object about the world X axis with vertical drags: one touch on phones, the left mouse
 * button elsewhere.
 */
using UnityEngine;

//垂直旋转控制
public class Move2 : MonoBehaviour {
  //x轴的限制围度
  public float xMaxLimit = 180f;
  public float xMinLimit = -180f;
  //y轴角度
  private float ySpeed = 600f;
  private float yRotation = 10f;

  private Vector3 angles;

  // Use this for initialization
  void Start() {
    angles = transform.eulerAngles;
    yRotation = angles.x;
  }

  void Update() {
    print("zx");
    if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
      if (Input.touchCount == 1) {
        if (Input.GetTouch(0).phase == TouchPhase.Moved) {
          xRotate();
        }
      }

    } else {
      if (Input.GetMouseButton(0)) {
        xRotate();
      }
    }

  }

  /// <summary>
  /// The turn speed is Mouse Y times 60. Outside the limits any drag applies. Between 180 and
  /// xMaxLimit only positive drags apply, and between xMinLimit and 180 only negative ones.
  /// </summary>
  private void xRotate() {

    yRotation = Input.GetAxis("Mouse Y") * ySpeed * 0.1f;

    if (transform.eulerAngles.x > xMaxLimit || transform.eulerAngles.x < xMinLimit) {
      transform.Rotate(Vector3.right * yRotation * Time.deltaTime, Space.World);
    } else {
      if (transform.eulerAngles.x < xMaxLimit && transform.eulerAngles.x > 180) {

        if (yRotation > 0) {
          transform.Rotate(Vector3.right * yRotation * Time.deltaTime, Space.World);
        }
      } else if (transform.eulerAngles.x > xMinLimit && transform.eulerAngles.x < 180) {
        if (yRotation < 0) {
          transform.Rotate(Vector3.right * yRotation * Time.deltaTime, Space.World);
        }
      }
    }
  }
}
