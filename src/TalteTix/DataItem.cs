using System;

namespace TalteTix
{
    /// <summary>
    /// Base of every data entry: an id, new for each item and for each clone.
    /// </summary>
    public class DataItem
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// A copy of the same runtime type with a new id; derived classes copy what they own.
        /// </summary>
        public virtual DataItem Clone()
        {
            DataItem clone = MemberwiseClone() as DataItem;
            clone.Id = Guid.NewGuid();
            return clone;
        }
    }
}
