/*
 * Initializes EasyAR on Awake, subscribes to the text messages of every augmenter, and passes each
 * message to the Android activity's onTextMessage method.
 */
using EasyAR;
using LitJson;
using UnityEngine;

public class InitBarcodeScanner : MonoBehaviour
{
    private AndroidJavaObject jo = null;
    // Use this for initialization
    void Awake()
    {
        EasyARBehaviour easyARBehaviour = FindObjectOfType(typeof(EasyARBehaviour)) as EasyARBehaviour;
        easyARBehaviour.Initialize();

        foreach (AugmenterBaseBehaviour augmenterBehaviour in ARBuilder.Instance.AugmenterBehaviours)
        {
            augmenterBehaviour.TextMessage += onTextMessage;
        }
    }

    void onTextMessage(AugmenterBaseBehaviour augmenterBehaviour, string text)
    {
        // The current Unity activity is looked up through JNI on the first message and reused for
        // later ones.
        if (jo == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        jo.Call("onTextMessage", text);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
