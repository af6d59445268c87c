/*
 * Lets the user turn the object it is attached to with one finger and resize it with a two-finger
 * pinch, kept within limits relative to its scale at Start.
 */
using UnityEngine;

public class Touch3DSelfMode : MonoBehaviour {

    Touch oldTouch1; 
    Touch oldTouch2;

    float scaleOriginalX; 
    /// <summary>
    /// Each pixel of change in finger spacing changes scale by 0.2%: spreading the fingers 50
    /// pixels further apart gives 50 × 0.002 = 0.1, so the scale grows by 10%.
    /// </summary>
    float scaleBase = 0.002f; 
    float scaleMax = 3.0f;
    float scaleMin = 0.5f;

    float moveSpeed = 2f;

	// Use this for initialization
	void Start () {

        scaleOriginalX = transform.localScale.x;

	}
	
	// Update is called once per frame
	void Update () {

        if (Input.touchCount > 0)
        {
            // On touch devices a single touch also counts as mouse button 0; horizontal drag turns
            // around world forward and vertical drag around world down, at 2 degrees per pixel.
            if (Input.touchCount == 1 && Input.GetMouseButton(0))
            {
                transform.Rotate(Vector3.forward, Input.GetTouch(0).deltaPosition.x * moveSpeed,Space.World);
                transform.Rotate(Vector3.down, Input.GetTouch(0).deltaPosition.y * moveSpeed, Space.World);
                return;
            }


            if (Input.touchCount < 2)
            {
                return;
            }

            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);

            //第2点刚开始接触屏幕, 只记录，不做处理
            if (newTouch2.phase == TouchPhase.Began)
            {
                // A newly placed second finger only sets the baseline, so the first pinch frame
                // does not compare against stale positions.
                oldTouch2 = newTouch2;
                oldTouch1 = newTouch1;

                return;
            }

            //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
            float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

            //两个距离之差，为正表示放大手势， 为负表示缩小手势
            float offset = newDistance - oldDistance;

            //放大因子， 一个像素按 scaleBase 倍来算
            float scaleFactor = offset * scaleBase;

            Vector3 localScale = transform.localScale;

            Vector3 scale = new Vector3(localScale.x * (1 + scaleFactor), localScale.y * (1 + scaleFactor), localScale.z * (1 + scaleFactor));

            float scaleSize = scale.x / scaleOriginalX ;

            // The ratio is taken against the x scale from Start, keeping the object strictly
            // between 0.5 and 3 times its starting size; a step past a limit is dropped rather
            // than clamped.
            if (scaleSize > scaleMin && scaleSize < scaleMax)
            {
                transform.localScale = scale;
            }

            oldTouch1 = newTouch1;
            oldTouch2 = newTouch2;
        }

	}
}
