/*
 * Waits for a target reported by the image target callbacks and presents it once its screen
 * position falls inside the centre of the scan circle. Update polls PublicData.found each frame.
 * ShowTargetObject saves the target's original child pose into PublicData for
 * ButtonOperation.HideObject to restore, activates the whole hierarchy, plays its animations and
 * turns it to face the camera. It then hands the target to the info box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyAR;
using LitJson;

public class CheckARFoundObject : MonoBehaviour
{
    private InitCircle InitCircle;
    private InitInfoBox InitInfoBox;
    //创建一个长度为1的GameObject类型数组
    private GameObject[] PublicObject = new GameObject[1];
    //顶点, 中心点
    private GameObject TopPoint;
    private GameObject CenterPoint;
    private GameObject last;
    private GameObject EasyAR_Startup;
    private string name;
    //摄像头
    private Camera camera;
    private GameObject RenderCamera;
    private GameObject Augmenter;
    //返回AR界面
    private GameObject Reset;
    //按住参与
    private GameObject OperationButton;
    private GameObject particle_1;
    private GameObject particle_2;
    private ImageTrackerBehaviour tracker;

    // Use this for initialization
    void Start()
    {
        GameObject scriptManager = GameObject.Find("ScriptManager");
        InitCircle = scriptManager.GetComponent<InitCircle>();
        InitInfoBox = scriptManager.GetComponent<InitInfoBox>();

        PublicObject pu = scriptManager.GetComponent<PublicObject>();

        tracker = FindObjectOfType(typeof(ImageTrackerBehaviour)) as ImageTrackerBehaviour;
        TopPoint = pu.TopPoint;
        CenterPoint = pu.CenterPoint;
        Augmenter = pu.Augmenter;
        Reset = pu.Reset;
        RenderCamera = pu.RenderCamera;
        OperationButton = pu.OperationButton;

        particle_1 = pu.ParticleEffectOne;
        particle_2 = pu.ParticleEffectTwo;
        camera = RenderCamera.GetComponent<Camera>();
    }

    private void Update()
    {
        // ScaleCircleDiameterPX stays 0 until InitCircle runs its size setup, so nothing happens
        // until the scan circle has a real size.
        if (InitCircle.GetScaleCircleDiameterPX() <= 0)
        {
            return;
        }

        if (PublicData.found != null)
        {
            Vector3 vFound = camera.WorldToScreenPoint(PublicData.found.transform.position);
            Vector3 vCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);

            // The accepted area is a square around the screen centre whose half-width is one fifth
            // of the circle diameter. With a diameter of 850 px on a 1080×2340 screen, the centre
            // is (540, 1170) and the half-width 170. A target at (600, 1250) passes, while one at
            // (800, 1170) does not.
            if (IsInScanArea(vFound, vCenter, InitCircle.GetScaleCircleDiameterPX() / 5f))
            {
                tracker.StopTrack();
                StartCoroutine(ShowTargetObject(PublicData.found));
                // Clearing found makes this fire once per detection rather than every frame while
                // the target stays in view.
                PublicData.found = null;
            }
        }
    }

    private bool IsInScanArea(Vector3 vFound, Vector3 vCenter, float Radius)
    {
        if ((vFound.x > vCenter.x - Radius) && (vFound.x < vCenter.x + Radius) && (vFound.y > vCenter.y - Radius) && (vFound.y < vCenter.y + Radius))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 隐藏找到的物体及其子物体.参与按钮,返回按钮
    /// </summary>
    private void HideObjects(Transform trans)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            HideObjects(trans.GetChild(i));
        }
        trans.gameObject.SetActive(false);
        Reset.SetActive(false);
        OperationButton.SetActive(false);
    }

    /// <summary>
    /// 显示找到的物体及其子物体.参与按钮,返回按钮
    /// </summary>
    private void ShowObjects(Transform trans)
    {
        // These two checks run at every level of the recursion, but only the first call changes
        // anything.
        if (!Reset.activeSelf)
        {
            Reset.SetActive(true);
        }
        if (!OperationButton.activeSelf)
        {
            OperationButton.SetActive(true);
        }

        // Every descendant is activated, not just the root, so children left inactive are shown
        // too.
        for (int i = 0; i < trans.childCount; i++)
        {
            ShowObjects(trans.GetChild(i));
        }
        trans.gameObject.SetActive(true);
    }

    private IEnumerator ShowTargetObject(GameObject g)
    {
        particle_1.SetActive(false);
        particle_2.SetActive(false);

        InterfaceCommon.GetInstance().HideController();
        InterfaceCommon.GetInstance().HideCloseButton();

        PublicData.current = g;
        Transform t = g.transform.GetChild(0);
        // The first child's local pose is saved before it is rotated below, so HideObject can put
        // it back.
        PublicData.OriginalPosition = t.localPosition;
        PublicData.OriginalScale = t.localScale;
        PublicData.OriginalEulerAngles = t.localEulerAngles;

        //显示之前隐藏的gameobject
        ShowObjects(g.transform);

        Debug.Log("----------:" + g.name);

        InitCircle.Hide();
        Animator animator = t.GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play("Play");
        }

        //旋转一次
        if (t.FindChild("Reel") != null)
        {
            GameObject reelObj = t.FindChild("Reel").gameObject;
            if (reelObj != null)
            {
                Animator reelAim = reelObj.GetComponent<Animator>();
                if (reelAim != null)
                {
                    reelAim.Play("Play");
                }
            }
        }

        //将物体移到中心点
        g.transform.position = new Vector3(CenterPoint.transform.position.x, CenterPoint.transform.position.y, CenterPoint.transform.position.z);

        // The object is placed at the centre point, and one frame passes before it is turned
        // toward the camera.
        yield return null;
        //使物体的 Z 轴朝向世界空间中的某个点。(trans.position-renderCamere.position)

        //方向向量Z轴 与摄像头对齐
        g.transform.LookAt(RenderCamera.transform);
        // For objects tagged model, the first child tilts 90 degrees about its own right axis in
        // world space and the particles come back on. Anything else turns the root 90 degrees
        // about its own x axis.
        if ("model".Equals(t.tag))
        {
            //模型抬起
            //局部rotation向上抬起90度
            t.Rotate(t.right, 90, Space.World);
            particle_1.SetActive(true);
            particle_2.SetActive(true);
        }
        else
        {
            //如果是视频检测绝对全局旋转地向上抬起90度
            g.transform.Rotate(90f, 0, 0);
        }
        InitInfoBox.MoveIn(g);
    }
}
