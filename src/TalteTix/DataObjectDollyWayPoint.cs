namespace TalteTix
{
    /// <summary>
    /// A point of a dolly's track, kept in its dolly's WayPoints.
    /// </summary>
    public class DataObjectDollyWayPoint : DataObject
    {
    }
}
