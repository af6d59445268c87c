using UnityEngine;
using UnityEngine.UI;

public class LoadingTests : MonoBehaviour
{
    public Image image;
    float time=0;
    private bool isbool = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The angle sweeps up to 360 and back to 0 in 3-degree steps each frame, so the speed
        // follows the frame rate.
        image.transform.rotation = Quaternion.Euler(0, 0, time);
        if (time >=360)
        {
            isbool = false;
        }
        if (time <= 0)
        {
            isbool = true;
        }
        if (isbool == true)
        {
            time += 3;
        }
        else { time -= 3; }

    }
}
