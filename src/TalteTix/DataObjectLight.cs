namespace TalteTix
{
    /// <summary>
    /// Base of the light objects.
    /// </summary>
    public class DataObjectLight : DataObject
    {
    }
}
