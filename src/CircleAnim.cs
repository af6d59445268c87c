/*
 * Builds one endless rotation of Circle, a full turn every three seconds, and keeps it paused
 * until StartAnim; StopAnim pauses it again, and auto-kill is off so the same tween can be
 * resumed.
 */
using UnityEngine;
using DG.Tweening;

public class CircleAnim : MonoBehaviour
{
    public GameObject CircleBg;
    public GameObject Circle;
    private Tweener tweener;
    // Use this for initialization
    void Start()
    {
        tweener = Circle.transform.DORotate(new Vector3(0, 0, 360), 3f, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental);
        tweener.SetAutoKill(false);
        //动画暂停
        tweener.Pause();  
    }

    public void StartAnim()
    {
        tweener.Play();
    }

    public void StopAnim()
    {
        tweener.Pause();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
