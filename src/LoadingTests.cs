using UnityEngine;
using UnityEngine.UI;

public class LoadingTests : MonoBehaviour
{
    public Image image;
    float angle=0;
    private bool increasing = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The angle sweeps up to 360 and back to 0 in 3-degree steps each frame, so the speed
        // follows the frame rate.
        image.transform.rotation = Quaternion.Euler(0, 0, angle);
        if (angle >=360)
        {
            increasing = false;
        }
        if (angle <= 0)
        {
            increasing = true;
        }
        if (increasing == true)
        {
            angle += 3;
        }
        else { angle -= 3; }

    }
}
