/*
 * A typed bool view of a parameter: Value unboxes the stored object and sets it through
 * ObjectValue.
 */
namespace TalteTix
{
    public class DataParameterBoolean : DataParameter
    {
        public bool Value { get => (bool)ObjectValue; set => ObjectValue = value; }

        public DataParameterBoolean(string displayName, string name, bool value, bool visible) : base(displayName, name, value, visible) { }
    }
}
