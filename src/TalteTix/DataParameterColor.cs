/*
 * A typed Color view of a parameter; setting Value raises ValueChanged only when the colour
 * differs.
 */
using UnityEngine;

namespace TalteTix
{
    public class DataParameterColor : DataParameter
    {
        public Color Value { get => (Color)ObjectValue; set => ObjectValue = value; }

        public DataParameterColor(string displayName, string name, Color value, bool visible) : base(displayName, name, value, visible) { }
    }
}
