/*
 * A typed Vector3 view of a parameter; a change is found by exact component Equals, not the
 * approximate ==.
 */
using UnityEngine;

namespace TalteTix
{
    public class DataParameterVector3 : DataParameter
    {
        public Vector3 Value { get => (Vector3)ObjectValue; set => ObjectValue = value; }

        public DataParameterVector3(string displayName, string name, Vector3 value, bool visible) : base(displayName, name, value, visible) { }
    }
}
