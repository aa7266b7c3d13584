using System;

namespace TalteTix
{
    /// <summary>
    /// A texture slot: the id of the texture it shows, Guid.Empty for none.
    /// </summary>
    public class DataParameterMap : DataParameterGuid
    {
        public DataParameterMap(string displayName, string name, Guid value, bool visible) : base(displayName, name, value, visible) { }
    }
}
