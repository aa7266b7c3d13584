/*
 * A dolly object that owns its track's waypoints, which a clone copies rather than shares.
 */
using System.Collections.Generic;

namespace TalteTix
{
    public class DataObjectDolly : DataObject
    {
        public List<DataObjectDollyWayPoint> WayPoints { get; set; } = new();

        /// <summary>
        /// The copy gets copies of the waypoints, parented to it.
        /// </summary>
        public override DataItem Clone()
        {
            DataObjectDolly clone = base.Clone() as DataObjectDolly;
            clone.WayPoints = WayPoints.ConvertAll(wayPoint => wayPoint.Clone() as DataObjectDollyWayPoint);
            // Copied waypoints still name the original dolly as their parent, so each is repointed
            // to the copy's new id.
            clone.WayPoints.ForEach(wayPoint => wayPoint.GetSettingParentId().Value = clone.Id);
            return clone;
        }
    }
}
