/*
 * Static state shared between scripts. current is the tracked object, and the Original values are
 * its first child's transform, which InitPrizeDialog's ResetObjects restores.
 */
using UnityEngine;

public class PublicData {
  public static GameObject
    found,
    before,
    current,
    LBSamplification;
  public static Vector3
    currentRotation,
    LBSamplificationScale,
    LBSamplificationpostion,
    LBSamplificationRotation,

    OriginalPosition,
    OriginalScale,
    OriginalEulerAngles;
}
