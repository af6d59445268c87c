/*
 * Plays one randomly picked animation state on a transform's Animator and on any Animators of its
 * children and grandchildren, but only if the transform itself has an Animator.
 */
using UnityEngine;

public class AnimationUtils
{
    /// <summary>
    /// 根据名称播放动画
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="AnimationsName"></param>
    public static void PlayAnimation(Transform transform, string AnimationsName)
    {
        if (transform != null)
        {
            Animator animator = transform.GetComponent<Animator>();
            if (animator != null)
            {
                // Names are separated by '#', so "Idle#Wave" gives two candidates and a string
                // without '#' gives itself as the only one.
                string[] AnimationsArray = AnimationsName.Split('#');
                System.Random rd = new System.Random();
                // Next(n) returns 0 to n-1, so the index always fits the array, and the same name
                // is then used for every descendant.
                string Name = AnimationsArray[rd.Next(AnimationsArray.Length)];
                animator.Play(Name);
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform childTransform = transform.GetChild(i);
                    Animator childAnimator = childTransform.GetComponent<Animator>();
                    if (childAnimator != null)
                    {
                        childAnimator.Play(Name);
                    }

                    // Only two levels below the transform are visited, so deeper descendants are
                    // not played.
                    for (int j = 0; j < childTransform.childCount; j++)
                    {
                        Transform grandsonTransform = childTransform.GetChild(j);
                        Animator grandsonAnimator = grandsonTransform.GetComponent<Animator>();
                        if (grandsonAnimator != null)
                        {
                            grandsonAnimator.Play(Name);
                        }
                    }
                }
            }
        }
    }
}
