/*
 * Holds a list of AnimationPlayer components, empty by default, alongside the inherited id.
 */
using System.Collections.Generic;

namespace TalteTix
{
    public class DataAnimation : DataItem
    {
        public List<AnimationPlayer> AnimationPlayers { get; set; } = new();
    }
}
