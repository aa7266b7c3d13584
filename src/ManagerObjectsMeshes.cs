using System;
using System.Collections.Generic;
using System.IO;
using Dummiesman;
using UnityEngine;
using TalteTix;

/// <summary>
/// Manages the meshes: primitives, camera-facing planes, and meshes imported from OBJ files with
/// their parts, all in one list.
/// </summary>
public class ManagerObjectsMeshes : Manager
{
    public List<DataObjectMesh> Meshes { get; set; }

    public delegate void OnMeshImportedAdded(DataObjectMeshImported dataObjectMeshImported);

    public override void Initialize()
    {
        base.Initialize();

        Meshes = new List<DataObjectMesh>();

        Initialized = true;
    }

    public DataObjectMesh AddObjectMeshPrimitive(DataObjectMeshPrimitive.PrimitiveTypes primitiveType)
    {
        return AddMesh(new DataObjectMeshPrimitive(primitiveType), primitiveType.ToString());
    }

    public DataObjectMesh AddObjectMeshCameraFacingPlane()
    {
        return AddMesh(new DataObjectMeshCameraFacingPlane(), "Camera facing plane");
    }

    DataObjectMesh AddMesh(DataObjectMesh dataObjectMesh, string name)
    {
        dataObjectMesh.Initialize();
        dataObjectMesh.GetSettingName().Value = name;

        Meshes.Add(dataObjectMesh);
        ManagerObjects.OnObjectListModified(dataObjectMesh, null);

        return dataObjectMesh;
    }

    /// <summary>
    /// Imports the OBJ file: the mesh is named after the file and each object of the file becomes
    /// a sub-object of it. A file that cannot be read calls back with null and adds nothing.
    /// </summary>
    public void AddObjectMeshImported(string filePath, OnMeshImportedAdded onMeshImportedAddedCallBack)
    {
        GameObject gameObject;
        try
        {
            gameObject = new OBJLoader().Load(filePath);
        }
        catch (Exception exception)
        {
            Debug.LogWarning("AddObjectMeshImported - " + filePath + " : " + exception.Message);
            onMeshImportedAddedCallBack(null);
            return;
        }

        DataObjectMeshImported dataObjectMeshImported = AddMesh(new DataObjectMeshImported(filePath), Path.GetFileNameWithoutExtension(filePath)) as DataObjectMeshImported;
        dataObjectMeshImported.SetGameObject(gameObject);

        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;
            DataObjectMeshImportedSubObject subObject = new DataObjectMeshImportedSubObject { ImportedMeshId = dataObjectMeshImported.Id, GameObjectPath = child.name };
            AddMesh(subObject, child.name).GetSettingParentId().Value = dataObjectMeshImported.Id;
            subObject.GameObject = child;
            subObject.SetPropertyTransformFromObject();
            subObject.SetGameObject(child);
        }

        onMeshImportedAddedCallBack(dataObjectMeshImported);
    }

    /// <summary>
    /// An imported mesh is imported from its file again and its sub-objects take their parts back;
    /// a sub-object takes its part of its loaded mesh.
    /// </summary>
    public void LoadMesh(DataObject dataObject, ManagerObjects.ObjectLoaded objectLoadedCallBack)
    {
        if (dataObject is DataObjectMeshImported dataObjectMeshImported)
        {
            GameObject gameObject = new OBJLoader().Load(dataObjectMeshImported.FileName);
            OnObjectLoaded(dataObject, gameObject, objectLoadedCallBack);

            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                GameObject child = gameObject.transform.GetChild(i).gameObject;
                ManagerObjects.GetDataObjectMeshImportedSubObject(dataObject.Id, child.name)?.SetGameObject(child);
            }
        }
        else if (dataObject is DataObjectMeshImportedSubObject subObject)
        {
            OnObjectLoaded(dataObject, ManagerObjects.GetDataObject(subObject.ImportedMeshId).GameObject.transform.Find(subObject.GameObjectPath).gameObject, objectLoadedCallBack);
        }
        else
        {
            OnObjectLoaded(dataObject, GameObject.CreatePrimitive((PrimitiveType)(dataObject as DataObjectMeshPrimitive).PrimitiveType), objectLoadedCallBack);
        }
    }

    public void DeleteObjectMesh(Guid dataObjectMeshId)
    {
        DataObjectMesh dataObjectMesh = Meshes.Find(mesh => mesh.Id == dataObjectMeshId);
        Meshes.Remove(dataObjectMesh);
        Destroy(dataObjectMesh.GameObject);
    }

    /// <summary>
    /// Deletes the imported mesh and its sub-objects.
    /// </summary>
    public void DeleteMeshImported(Guid dataObjectMeshImportedId)
    {
        foreach (DataObjectMesh subObject in ManagerObjects.GetDataObjectMeshImportedSubObjects(dataObjectMeshImportedId))
        {
            DeleteObjectMesh(subObject.Id);
        }

        DeleteObjectMesh(dataObjectMeshImportedId);
    }
}
