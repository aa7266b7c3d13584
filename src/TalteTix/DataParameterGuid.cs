/*
 * A typed Guid view of a parameter; DataParameterMap derives from it to hold texture ids.
 */
using System;

namespace TalteTix
{
    public class DataParameterGuid : DataParameter
    {
        public Guid Value { get => (Guid)ObjectValue; set => ObjectValue = value; }

        public DataParameterGuid(string displayName, string name, Guid value, bool visible) : base(displayName, name, value, visible) { }
    }
}
