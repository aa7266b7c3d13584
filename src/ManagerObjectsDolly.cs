using System;
using System.Collections.Generic;
using UnityEngine;
using TalteTix;

/// <summary>
/// Manages the camera dollies: a cart that runs along a track of waypoints.
/// </summary>
public class ManagerObjectsDolly : Manager
{
    public List<DataObjectDolly> Dollys { get; set; }

    public override void Initialize()
    {
        base.Initialize();

        Dollys = new List<DataObjectDolly>();

        Initialized = true;
    }

    /// <summary>
    /// A new dolly has a track of two waypoints, the second 5 units ahead of the first.
    /// </summary>
    public DataObjectDolly AddDolly()
    {
        DataObjectDolly dataObjectDolly = new DataObjectDolly();
        dataObjectDolly.Initialize();
        dataObjectDolly.GetSettingName().Value = "Dolly";

        for (int i = 0; i < 2; i++)
        {
            DataObjectDollyWayPoint wayPoint = new DataObjectDollyWayPoint();
            wayPoint.Initialize();
            wayPoint.GetSettingName().Value = "Waypoint " + (i + 1);
            wayPoint.GetSettingParentId().Value = dataObjectDolly.Id;
            wayPoint.SetPropertyPosition(Vector3.forward * 5 * i);
            dataObjectDolly.WayPoints.Add(wayPoint);
        }

        Dollys.Add(dataObjectDolly);
        ManagerObjects.OnObjectListModified(dataObjectDolly, null);

        return dataObjectDolly;
    }

    /// <summary>
    /// The dolly's GameObject holds its "Dolly Cart" and one GameObject per waypoint.
    /// </summary>
    public void LoadDolly(DataObjectDolly dataObjectDolly, ManagerObjects.ObjectLoaded objectLoadedCallBack)
    {
        GameObject root = new GameObject();
        new GameObject("Dolly Cart").transform.SetParent(root.transform, false);

        foreach (DataObjectDollyWayPoint wayPoint in dataObjectDolly.WayPoints)
        {
            GameObject wayPointGameObject = new GameObject();
            wayPointGameObject.transform.SetParent(root.transform, false);
            wayPoint.SetGameObject(wayPointGameObject);
        }

        OnObjectLoaded(dataObjectDolly, root, objectLoadedCallBack);
    }

    public void DeleteObjectDolly(Guid dataObjectDollyId)
    {
        DataObjectDolly dataObjectDolly = Dollys.Find(dolly => dolly.Id == dataObjectDollyId);
        Dollys.Remove(dataObjectDolly);
        // The waypoints' GameObjects go too, even where they were moved out of the dolly.
        dataObjectDolly.WayPoints.ForEach(wayPoint => Destroy(wayPoint.GameObject));
        Destroy(dataObjectDolly.GameObject);
    }
}
