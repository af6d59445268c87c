/*
 * Holds scene references to the prompt box, buttons, radar image and particle effects for other
 * scripts.
 */
using UnityEngine;


public class LbsPublicObject:MonoBehaviour
{
    public GameObject PromptBox;
    public GameObject OperationButton;
    public GameObject CloseButton;
    public GameObject RadarImage;
    public GameObject particle_1;
    public GameObject particle_2;
}
