/*
 * Keeps the animations in one list that Initialize creates, so Initialize must run before
 * GetDataAnimation searches it.
 */
using System;
using System.Collections.Generic;
using TalteTix;

/// <summary>
/// Holds the animations that play on the objects.
/// </summary>
public class ManagerAnimations : Manager
{
    public List<DataAnimation> Animations { get; set; }

    public override void Initialize()
    {
        base.Initialize();

        Animations = new List<DataAnimation>();

        Initialized = true;
    }

    public DataAnimation GetDataAnimation(Guid dataAnimationId)
    {
        // Gives the first animation in list order whose id matches.
        return Animations.Find(dataAnimation => dataAnimation.Id == dataAnimationId);
    }
}
