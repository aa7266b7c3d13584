namespace TalteTix
{
    /// <summary>
    /// A mesh object: a primitive, a camera-facing plane, an imported mesh or one of its parts.
    /// </summary>
    public class DataObjectMesh : DataObject
    {
    }
}
