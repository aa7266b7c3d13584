using System;

namespace TalteTix
{
    /// <summary>
    /// A named value of a data item: Name is the key (e.g. "position"), DisplayName what the panels
    /// show. ValueChanged fires only when a different value is set.
    /// </summary>
    public class DataParameter
    {
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public bool Animatable { get; set; }

        public event EventHandler ValueChanged;

        object value;

        public object ObjectValue
        {
            get => value;
            set
            {
                if (!Equals(this.value, value))
                {
                    this.value = value;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public DataParameter(string displayName, string name, object value, bool visible, bool animatable = false)
        {
            DisplayName = displayName;
            Name = name;
            this.value = value;
            Visible = visible;
            Animatable = animatable;
        }

        /// <summary>
        /// A copy with the same value and no listeners.
        /// </summary>
        public DataParameter Clone()
        {
            DataParameter clone = MemberwiseClone() as DataParameter;
            clone.ValueChanged = null;
            return clone;
        }
    }
}
