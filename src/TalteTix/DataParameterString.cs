/*
 * A typed string view of a parameter; Value may be null, since null casts to string.
 */
namespace TalteTix
{
    public class DataParameterString : DataParameter
    {
        public string Value { get => (string)ObjectValue; set => ObjectValue = value; }

        public DataParameterString(string displayName, string name, string value, bool visible) : base(displayName, name, value, visible) { }
    }
}
