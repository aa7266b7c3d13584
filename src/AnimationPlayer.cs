using System;
using UnityEngine;

/// <summary>
/// Plays an animation on the GameObject it is on.
/// </summary>
public class AnimationPlayer : MonoBehaviour
{
    public Guid AnimationId;
}
