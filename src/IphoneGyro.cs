using UnityEngine;

/// <summary>
/// 陀螺仪控制摄像机：while open, the camera's rotation follows the device gyroscope.
/// </summary>
public class IphoneGyro : MonoBehaviour
{
    public bool isOpen = true;

    void Start()
    {
        Input.gyro.enabled = true;
    }

    void Update()
    {
        if (isOpen)
        {
            // 陀螺仪是右手坐标系，Unity是左手坐标系
            Quaternion q = Input.gyro.attitude;
            transform.localRotation = Quaternion.Euler(90, 0, 0) * new Quaternion(-q.x, -q.y, q.z, q.w);
        }
    }
}
