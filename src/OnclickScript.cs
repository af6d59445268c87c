using UnityEngine;

public class OnclickScript : MonoBehaviour {
	
	private GameObject renderCamera;
	private Camera camear;
	private AndroidJavaObject jo = null;

	// Use this for initialization
	void Start () {
        renderCamera = GameObject.Find("RenderCamera");
        camear = renderCamera.GetComponent<Camera>();
    
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("111111111111");
            Ray ray = camear.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only colliders within 1000 units of the render camera count as a hit.
            if (Physics.Raycast(ray, out hit, 1000))
            {

                Debug.Log("22222222222");

                // Reaches the current Android activity, which must define a ShowDialog method
                // taking one string argument. It is looked up once and kept for later clicks.
                if (jo == null)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                jo.Call("ShowDialog", "shushushus");
            }

        } 
	}
}
