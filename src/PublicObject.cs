/*
 * Inspector-assigned scene objects that scripts read from the ScriptManager object.
 */
using UnityEngine;

public class PublicObject : MonoBehaviour {
  public GameObject
  TopPoint,
  CenterPoint,
  Augmenter,
  RenderCamera,
  Reset,
  OperationButton,
  PromptBox,
  ParticleEffectOne,
  ParticleEffectTwo;
}
