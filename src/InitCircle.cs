/*
 * Sizes and animates the scan circle overlay. On start it scales the background to the canvas,
 * computes the circle diameter in pixels, and sets up two paused rotations that Show starts and
 * Hide pauses. Other scripts read the diameter to size the scan area.
 */
using UnityEngine;
using DG.Tweening;

public class InitCircle : MonoBehaviour
{
    public GameObject Canvas;
    public GameObject CircleBg;
    public GameObject Circle;
    public GameObject CircleInner;
    private float CircleDiameter = 729f;
    private float CircleBgWidth = 1125f;
    private float CircleBgHeight = 2001f;
    private float Scale = 1f;
    private Tweener tweener;
    private Tweener tweenerInner;
    private float ScaleCircleDiameterPX;
    // Use this for initialization
    void Start()
    {
        InitSize();
        InitAnim();
    }

    private void InitSize()
    {
        RectTransform Canvas_RectTransform = Canvas.GetComponent<RectTransform>();
        RectTransform CircleBg_RectTransform = CircleBg.GetComponent<RectTransform>();
        // The scale makes the background cover the canvas, so a relatively wider background is
        // fitted by height. For example, a 1125×2001 background on a 1080×2340 canvas has ratios
        // 0.56 and 0.46, so Scale is 2340/2001 ≈ 1.17 and the diameter is 729 × 1.17 ≈ 852.
        if ((CircleBg_RectTransform.rect.width / CircleBg_RectTransform.rect.height) > (Canvas_RectTransform.rect.width / Canvas_RectTransform.rect.height))
        {
            //以Y轴放缩
            Scale = Canvas_RectTransform.rect.height / CircleBg_RectTransform.rect.height;
        }
        else
        {
            //以x轴放缩
            Scale = Canvas_RectTransform.rect.width / CircleBg_RectTransform.rect.width;
        }
        CircleBg.transform.localScale = new Vector3(Scale, Scale, Scale);

        ScaleCircleDiameterPX = CircleDiameter * Scale;
    }

    public float GetScaleCircleDiameterPX()
    {
        return ScaleCircleDiameterPX;
    }

    private void InitAnim()
    {
        tweener = Circle.transform.DORotate(new Vector3(0, 0, 360), 4f, RotateMode.LocalAxisAdd)
        .SetLoops(-1, LoopType.Incremental);
        tweener.SetAutoKill(false);
        tweener.Pause();

        // The inner ring turns the opposite way at half the outer ring's speed: half a turn per
        // four seconds against a full one.
        tweenerInner = CircleInner.transform.DORotate(new Vector3(0, 0, -180), 4f, RotateMode.LocalAxisAdd)
        .SetLoops(-1, LoopType.Incremental);
        tweenerInner.SetAutoKill(false);
        tweenerInner.Pause();
    }

    public void Show()
    {
        CircleBg.SetActive(true);
        StartAnim();
    }

    public void Hide()
    {
        CircleBg.SetActive(false);
        StopAnim();
    }

    private void StartAnim()
    {
        tweener.Play();
        tweenerInner.Play();
    }

    private void StopAnim()
    {
        tweener.Pause();
        tweenerInner.Pause();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
