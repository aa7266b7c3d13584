using System;

namespace TalteTix
{
    public class DataObjectGroup : DataObject
    {
        /// <summary>
        /// The addressable the group holds, Guid.Empty for a plain group.
        /// </summary>
        public Guid AddressableId { get; set; }
    }
}
