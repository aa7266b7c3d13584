using System;
using System.Collections.Generic;
using UnityEngine;
using TalteTix;

/// <summary>
/// Manages the virtual cameras, each with the target it aims at.
/// </summary>
public class ManagerObjectsVirtualCameras : Manager
{
    public List<DataObjectVirtualCamera> VirtualCameras { get; set; }

    public override void Initialize()
    {
        base.Initialize();

        VirtualCameras = new List<DataObjectVirtualCamera>();

        Initialized = true;
    }

    /// <summary>
    /// Adds a camera, named "Virtual camera" when name is null, and its target.
    /// </summary>
    public DataObjectVirtualCamera AddObjectVirtualCamera(string name)
    {
        DataObjectVirtualCamera dataObjectVirtualCamera = new DataObjectVirtualCamera();
        dataObjectVirtualCamera.Initialize();
        dataObjectVirtualCamera.GetSettingName().Value = name ?? "Virtual camera";
        dataObjectVirtualCamera.DataObjectTargetId = ManagerObjectsTargets.AddTarget().Id;

        VirtualCameras.Add(dataObjectVirtualCamera);
        ManagerObjects.OnObjectListModified(dataObjectVirtualCamera, null);

        return dataObjectVirtualCamera;
    }

    /// <summary>
    /// Loads the camera, then its target if it is not loaded yet.
    /// </summary>
    public void LoadVirtualCamera(DataObjectVirtualCamera dataObjectVirtualCamera, ManagerObjects.ObjectLoaded objectLoadedCallBack)
    {
        dataObjectVirtualCamera.CameraFocus = (dataObjectVirtualCamera.GetProperty("focusDistance") as DataParameterFloat).Value;
        OnObjectLoaded(dataObjectVirtualCamera, new GameObject(), objectLoadedCallBack);

        DataObjectTarget dataObjectTarget = ManagerObjectsTargets.GetDataTarget(dataObjectVirtualCamera.DataObjectTargetId);
        if (!dataObjectTarget.Loaded)
            ManagerObjectsTargets.LoadTarget(dataObjectTarget, targetLoaded => { });
    }

    /// <summary>
    /// Deletes the camera and its target.
    /// </summary>
    public void DeleteVirtualCamera(Guid dataObjectVirtualCameraId)
    {
        DataObjectVirtualCamera dataObjectVirtualCamera = VirtualCameras.Find(virtualCamera => virtualCamera.Id == dataObjectVirtualCameraId);
        VirtualCameras.Remove(dataObjectVirtualCamera);
        Destroy(dataObjectVirtualCamera.GameObject);
        ManagerObjectsTargets.DeleteTarget(dataObjectVirtualCamera.DataObjectTargetId);
    }

    public void DeleteVirtualCameras()
    {
        for (int i = VirtualCameras.Count - 1; i >= 0; i--)
        {
            DeleteVirtualCamera(VirtualCameras[i].Id);
        }
    }

    public DataObjectVirtualCamera GetDataVirtualCameraOfTarget(Guid dataObjectTargetId)
    {
        return VirtualCameras.Find(virtualCamera => virtualCamera.DataObjectTargetId == dataObjectTargetId);
    }
}
