/*
 * A typed int view of a parameter, stored boxed; its constructor never makes it animatable.
 */
namespace TalteTix
{
    public class DataParameterInt : DataParameter
    {
        public int Value { get => (int)ObjectValue; set => ObjectValue = value; }

        public DataParameterInt(string displayName, string name, int value, bool visible) : base(displayName, name, value, visible) { }
    }
}
