using System;

namespace TalteTix
{
    /// <summary>
    /// The point a virtual camera aims at: on its focus distance (Focus) or free (Direction).
    /// </summary>
    public class DataObjectTarget : DataObject
    {
        public enum TargetTypes { Direction, Focus }

        public event EventHandler TargetTypeChanged;

        TargetTypes targetType;

        public TargetTypes TargetType
        {
            get => targetType;
            set
            {
                if (targetType != value)
                {
                    targetType = value;
                    TargetTypeChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public override DataItem Clone()
        {
            DataObjectTarget clone = base.Clone() as DataObjectTarget;
            clone.TargetTypeChanged = null;
            return clone;
        }
    }
}
