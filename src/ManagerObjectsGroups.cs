/*
 * Creates groups named "Group", lists them and announces each one to ManagerObjects. Loading gives
 * a group a bare new GameObject through OnObjectLoaded. Initialize creates the list and must run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using TalteTix;

/// <summary>
/// Manages the groups: empty objects that hold others.
/// </summary>
public class ManagerObjectsGroups : Manager
{
    public List<DataObjectGroup> Groups { get; set; }

    public override void Initialize()
    {
        base.Initialize();

        Groups = new List<DataObjectGroup>();

        Initialized = true;
    }

    public DataObjectGroup AddGroup()
    {
        DataObjectGroup dataObjectGroup = new DataObjectGroup();
        dataObjectGroup.Initialize();
        dataObjectGroup.GetSettingName().Value = "Group";

        Groups.Add(dataObjectGroup);
        ManagerObjects.OnObjectListModified(dataObjectGroup, null);

        return dataObjectGroup;
    }

    public void LoadGroup(DataObject dataObject, ManagerObjects.ObjectLoaded objectLoadedCallBack)
    {
        // Any DataObject is accepted here, not only a group, and it gets an empty GameObject.
        OnObjectLoaded(dataObject, new GameObject(), objectLoadedCallBack);
    }
}
