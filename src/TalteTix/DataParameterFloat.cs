/*
 * A float parameter with a Min and Max range; neither constructor nor setter clamps Value to them.
 */
namespace TalteTix
{
    public class DataParameterFloat : DataParameter
    {
        public float Min { get; set; }
        public float Max { get; set; }
        public float Value { get => (float)ObjectValue; set => ObjectValue = value; }

        public DataParameterFloat(string displayName, string name, float min, float max, float value, bool visible, bool animatable) : base(displayName, name, value, visible, animatable)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Short form: hidden, not animatable, name used as display name, and Min and Max left at
        /// 0.
        /// </summary>
        public DataParameterFloat(string name, float value) : base(name, name, value, false) { }
    }
}
