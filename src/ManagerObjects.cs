/*
 * Manages scene objects held in separate per-kind lists: groups, meshes, dollies with their
 * waypoints, light fixtures, virtual cameras, targets, and UI objects stored inside addressables.
 * Adding, loading, deleting, restoring and cloning each branch on the object's runtime type and
 * hand the work to the matching sub-manager or list. Lookup by id scans those lists in a fixed
 * order, and children are found by comparing each object's parent-id setting. Parenting is stored
 * twice, as that parent-id setting and as the Unity transform parent, and the code keeps the two
 * in step. Changes are announced through ObjectsListChanged, ObjectSelectedChanged and
 * HierarchyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dummiesman;
using UnityEngine;
using TalteTix;
using static ManagerObjectsMeshes;

public class ManagerObjects : Manager
{
    public bool DraggingObject { get; set; }

    public delegate void ObjectLoaded(DataObject dataObject);
    public delegate void ObjectsLoaded();
    public event EventHandler ObjectsListChanged;
    public event EventHandler ObjectSelectedChanged;
    public event EventHandler HierarchyChanged;

    /// <summary>
    /// Guid.Empty is the value DeleteObjectCoroutine writes when the selected object goes away, so
    /// it stands for no selection; GetDataObject finds nothing for it unless some object has an
    /// empty id.
    /// </summary>
    private Guid dataObjectSelectedId = Guid.Empty;

    public Guid DataObjectSelectedId
    {
        get => dataObjectSelectedId;
        set
        {
            dataObjectSelectedId = value;
            // Fires on every assignment, even when the id is unchanged. The sender is the resolved
            // object, or null when the id matches nothing, and the args are always null.
            ObjectSelectedChanged?.Invoke(GetDataObjectSelected(), null);
        }
    }


    public bool LocalTransform = false;

    public override void Initialize()
    {
        FindManagers();
        Initialized = true;
    }

    public DataObject AddDataObject(Type dataObjectType)
    {
        // The first matching branch wins. The light branch uses IsSubclassOf, which excludes the
        // class itself, so passing typeof(DataObjectLight) exactly matches nothing. Any unmatched
        // type returns null without creating anything.
        if (dataObjectType == typeof(DataObjectGroup))
            return ManagerObjectsGroups.AddGroup();

        else if(dataObjectType == typeof(DataObjectMeshCameraFacingPlane))
            return ManagerObjectsMeshes.AddObjectMeshCameraFacingPlane();

        else if (dataObjectType.IsSubclassOf(typeof(DataObjectLight)) || dataObjectType.IsSubclassOf(typeof(LightFixture)))
            return ManagerObjectsLightFixtures.AddLightFixture(dataObjectType);

        else if (dataObjectType == typeof(DataObjectVirtualCamera))
            return ManagerObjectsVirtualCameras.AddObjectVirtualCamera(null);

        else if (dataObjectType == typeof(DataObjectTarget))
            return ManagerObjectsTargets.AddTarget();

        else if (dataObjectType == typeof(DataObjectDolly))
            return ManagerObjectsDolly.AddDolly();

        return null;
    }

    public DataObject AddDataObject(DataObjectMeshPrimitive.PrimitiveTypes primitiveType)
    {
        // Primitives are always meshes, so this overload skips the type dispatch and goes straight
        // to the mesh sub-manager.
        return ManagerObjectsMeshes.AddObjectMeshPrimitive(primitiveType);
    }

    public void AddDataObject(string filepath, OnMeshImportedAdded onMeshImportedAddedCallBack)
    {
        // Import is asynchronous; nothing is returned here and the new object reaches the caller
        // only through onMeshImportedAddedCallBack.
        ManagerObjectsMeshes.AddObjectMeshImported(filepath, onMeshImportedAddedCallBack);
    }

    public void LoadObject(DataObject dataObject, ObjectLoaded objectLoadedCallBack)
    {
        // StartCoroutine runs the coroutine synchronously up to its first yield, so branches that
        // yield before invoking the callback deliver it on a later frame rather than inside this
        // call.
        StartCoroutine(LoadObjectCoroutine(dataObject, objectLoadedCallBack));
    }

    private IEnumerator LoadObjectCoroutine(DataObject dataObject, ObjectLoaded objectLoadedCallBack)
    {
        // Null and already loaded objects skip loading entirely and fall to the final else, which
        // answers with a null callback.
        if (dataObject != null && !dataObject.Loaded)
        {
            // Groups, meshes, virtual cameras, targets and dollies pass the callback to their own
            // loader, so its timing depends on that loader. The mesh test also accepts subclasses,
            // so every mesh variant takes one path.
            if (dataObject.GetType() == typeof(DataObjectGroup))
                ManagerObjectsGroups.LoadGroup(dataObject, objectLoadedCallBack);

            else if (dataObject.GetType() == typeof(DataObjectMesh) || dataObject.GetType().IsSubclassOf(typeof(DataObjectMesh)))
            {
                ManagerObjectsMeshes.LoadMesh(dataObject, objectLoadedCallBack);
            }


            else if (dataObject.GetType().IsSubclassOf(typeof(DataObjectLight)))
            {
                // For lights, a progression sub-step is marked complete and one frame is yielded
                // before the fixture loader runs.
                ManagerUI.ProgressionBox.SubStepCompleted();
                yield return null;
                ManagerObjectsLightFixtures.LoadLightFixture(dataObject as DataObjectLight, objectLoadedCallBack);
            }

            else if (dataObject.GetType() == typeof(DataObjectVirtualCamera))
                ManagerObjectsVirtualCameras.LoadVirtualCamera(dataObject as DataObjectVirtualCamera, objectLoadedCallBack);

            else if (dataObject.GetType() == typeof(DataObjectTarget))
                ManagerObjectsTargets.LoadTarget(dataObject as DataObjectTarget, objectLoadedCallBack);

            else if (dataObject.GetType() == typeof(DataObjectDolly))
                ManagerObjectsDolly.LoadDolly(dataObject as DataObjectDolly, objectLoadedCallBack);

            else if (dataObject.GetType() == typeof(DataObjectAddressableUI))
            {
                // Addressable UI objects need no loading here. They still wait one frame and
                // report null, like the fallback branches below.
                yield return null;
                objectLoadedCallBack.Invoke(null);
            }

            else
            {
                yield return null;
                objectLoadedCallBack.Invoke(null);
            }
        }
        else
        {
            // An object that is null or already loaded also gets a null result, so callers must
            // not treat null as a failure to load.
            yield return null;
            objectLoadedCallBack.Invoke(null);
        }
    }

    public void LoadHierarchy()
    {
        // The first pass only gathers names so the progress box knows every "Hierarchy" sub-step
        // up front. The second pass reports progress against those same names.
        List<string> objectNames = new();
        foreach (var item in GetDataObjects())
        {
            objectNames.Add(item.GetSettingName().Value);
        }

        ManagerUI.ProgressionBox.SetSubSteps("Hierarchy", objectNames);

        foreach (var item in GetDataObjects())
        {
            ManagerUI.ProgressionBox.SetCurrentProgressionStep("Hierarchy", item.GetSettingName().Value);

            if (!item.Deleted)
            {
                // Parenting runs before the stored transform is applied. SetGameObjectParent keeps
                // the world pose, and SetObjectPropertyTransform then rewrites it from the saved
                // values, which are read relative to the new parent. A parent id that resolves to
                // nothing leaves the object at the scene root.
                SetGameObjectParent(item, GetDataObject(item.GetSettingParentId().Value));

                if (item.GameObject != null)
                {
                    item.SetObjectPropertyTransform(null);
                    item.GameObject.SetActive(item.GetEnable());
                }
                else
                {
                    Debug.LogWarning("LoadHierarchy - GameObject null pour " + item.GetSettingName().Value + ", transformation non appliquée.");
                }
            }
            else
            {
                // Objects flagged Deleted stay in their lists but are kept inactive, matching how
                // DeleteObjectCoroutine hides imported objects.
                if (item.GameObject != null)
                    item.GameObject.SetActive(false);
            }

            ManagerUI.ProgressionBox.SetSubStepPercentageCompleted("Hierarchy", item.GetSettingName().Value, 1f);
        }
    }

    public void DeleteObject(Guid dataObjectId)
    {
        // Returns at once; the actual removal finishes at the end of the frame.
        StartCoroutine(DeleteObjectCoroutine(dataObjectId));
    }

    private IEnumerator DeleteObjectCoroutine(Guid dataObjectId)
    {
        // The selection is cleared before the wait so listeners of ObjectSelectedChanged stop
        // showing the object right away, even when the id resolves to nothing.
        if (dataObjectId == DataObjectSelectedId)
            DataObjectSelectedId = Guid.Empty;

        DataObject objectToDelete = GetDataObject(dataObjectId);
        if (objectToDelete != null)
        {
            // After waiting for the end of the frame, the selection is checked again because it
            // may have been set back to this id during the wait.
            yield return new WaitForEndOfFrame();
            if (DataObjectSelectedId == dataObjectId)
                DataObjectSelectedId = Guid.Empty;

            // Direct children are moved to the scene root through SetParent, which keeps their
            // world transform, so they survive the deletion. For a dolly, GetDataObjectChildren
            // also returns its waypoints, so they are detached the same way.
            List<DataObject> dataObjectChildren = GetDataObjectChildren(dataObjectId);
            foreach (DataObject child in dataObjectChildren)
            {
                SetParent(child.Id, Guid.Empty);
            }

            // Non-imported objects are removed from their list and destroyed. Imported ones are
            // only hidden and flagged Deleted, so the imported branch of RestoreObject can show
            // them again.
            if (!objectToDelete.Imported)
            {
                // The exact DataObjectMeshImported test comes before the general mesh branch, so
                // such objects always go to DeleteMeshImported.
                if (objectToDelete.GetType() == typeof(DataObjectMeshImported))
                    ManagerObjectsMeshes.DeleteMeshImported(objectToDelete.Id);

                else if (objectToDelete.GetType() == typeof(DataObjectGroup))
                {
                    // A group owns the addressable named by its AddressableId, and that
                    // addressable is deleted with it when found.
                    DataAddressable dataAddressable = ManagerAddressables.GetDataAddressable((objectToDelete as DataObjectGroup).AddressableId);
                    if (dataAddressable != null)
                        ManagerAddressables.DeleteAddressable(dataAddressable.Id);

                    ManagerObjectsGroups.Groups.Remove(objectToDelete as DataObjectGroup);
                    Destroy(objectToDelete.GameObject);
                }

                else if (objectToDelete.GetType() == typeof(DataObjectMesh) || objectToDelete.GetType().IsSubclassOf(typeof(DataObjectMesh)))
                    ManagerObjectsMeshes.DeleteObjectMesh(objectToDelete.Id);

                else if (objectToDelete.GetType() == typeof(DataObjectDolly))
                    ManagerObjectsDolly.DeleteObjectDolly(objectToDelete.Id);

                else if (objectToDelete.GetType().IsSubclassOf(typeof(DataObjectLight)))
                {
                    ManagerObjectsLightFixtures.LightFixtures.Remove(objectToDelete as DataObjectLight);
                    Destroy(objectToDelete.GameObject);
                }

                else if (objectToDelete.GetType() == typeof(DataObjectVirtualCamera))
                    ManagerObjectsVirtualCameras.DeleteVirtualCamera(objectToDelete.Id);

                else if (objectToDelete.GetType() == typeof(DataObjectTarget))
                {
                    ManagerObjectsTargets.Targets.Remove(objectToDelete as DataObjectTarget);
                    Destroy(objectToDelete.GameObject);
                }
            }
            else
            {
                objectToDelete.GameObject.SetActive(false);
                objectToDelete.Deleted = true;
            }

            // Raised for every object that was found, including types that match no branch above
            // and so stay in their lists. The sender is the deleted object.
            ObjectsListChanged?.Invoke(objectToDelete, null);
        }
    }

    public void DeleteObjects()
    {
        // Every GameObject is destroyed and every list emptied, whatever the Imported flag, and
        // the selection is not touched. Addressable UI objects are left as they are.
        foreach (var group in ManagerObjectsGroups.Groups)
        {
            Destroy(group.GameObject);
        }
        ManagerObjectsGroups.Groups.Clear();

        foreach (var mesh in ManagerObjectsMeshes.Meshes)
        {
            Destroy(mesh.GameObject);
        }
        ManagerObjectsMeshes.Meshes.Clear();


        foreach (var light in ManagerObjectsLightFixtures.LightFixtures)
        {
            Destroy(light.GameObject);
        }

        ManagerObjectsLightFixtures.LightFixtures.Clear();

        foreach (var vc in ManagerObjectsVirtualCameras.VirtualCameras)
        {
            Destroy(vc.GameObject);
        }

        // Virtual cameras and targets are emptied through their sub-managers' own delete methods
        // instead of a plain Clear.
        ManagerObjectsVirtualCameras.DeleteVirtualCameras();

        foreach (var target in ManagerObjectsTargets.Targets)
        {
            Destroy(target.GameObject);
        }

        ManagerObjectsTargets.DeleteTargets();

        // Waypoint GameObjects are destroyed and the waypoint list cleared before the dolly's own
        // GameObject.
        foreach (var dolly in ManagerObjectsDolly.Dollys)
        {
            foreach (var wayPoint in dolly.WayPoints)
            {
                Destroy(wayPoint.GameObject);
            }

            dolly.WayPoints.Clear();
            Destroy(dolly.GameObject);
        }

        ManagerObjectsDolly.Dollys.Clear();
    }

    public void RestoreObject(DataObject dataObject, List<(DataObjectMesh, List<Guid>)> subObjects, List<DataObjectDollyWayPoint> dataObjectDollyWayPoints, ObjectLoaded objectLoadedCallBack)
    {
        // Puts a previously deleted object back. subObjects pairs each mesh sub-object with the
        // ids of objects to re-parent under the restored object. It must be a list, even an empty
        // one, for every type, because both branches iterate it. A null dataObject does nothing
        // and never calls the callback.
        if (dataObject != null)
        {
            if (!dataObject.Imported)
            {
                if (dataObject.GetType() == typeof(DataObjectGroup))
                {
                    // The group goes back into its list before its addressable reload starts, and
                    // that reload runs independently of the LoadObject call below.
                    ManagerObjectsGroups.Groups.Add(dataObject as DataObjectGroup);

                    DataAddressable dataAddressable = ManagerAddressables.GetDataAddressable((dataObject as DataObjectGroup).AddressableId);
                    if (dataAddressable != null)
                        StartCoroutine(ManagerAddressables.LoadAddressable(dataAddressable));

                }

                else if (dataObject.GetType() == typeof(DataObjectMesh) || dataObject.GetType().IsSubclassOf(typeof(DataObjectMesh)))
                {
                    // Sub-object meshes join Meshes now, so GetDataObject can find them, but their
                    // transforms are applied only after the parent has loaded.
                    ManagerObjectsMeshes.Meshes.Add(dataObject as DataObjectMesh);
                    foreach (var subObject in subObjects)
                    {
                        ManagerObjectsMeshes.Meshes.Add(subObject.Item1);
                    }
                }

                else if (dataObject.GetType().IsSubclassOf(typeof(DataObjectLight)))
                    ManagerObjectsLightFixtures.LightFixtures.Add(dataObject as DataObjectLight);

                else if (dataObject.GetType() == typeof(DataObjectDolly))
                {
                    // attach waypoints en memoire dans DataObject
                    if (dataObjectDollyWayPoints.Count > 0)
                    {
                        (dataObject as DataObjectDolly).WayPoints.Clear();
                        foreach (var wayPoint in dataObjectDollyWayPoints)
                        {
                            (dataObject as DataObjectDolly).WayPoints.Add(wayPoint);
                        }
                    }

                    // The waypoints were replaced above only when the passed list was non-empty;
                    // an empty list keeps whatever WayPoints already held.
                    ManagerObjectsDolly.Dollys.Add(dataObject as DataObjectDolly);
                }
                else if (dataObject.GetType() == typeof(DataObjectVirtualCamera))
                {
                    ManagerObjectsVirtualCameras.VirtualCameras.Add(dataObject as DataObjectVirtualCamera);

                    // A restored camera gets a fresh target from AddTarget. That target's id is
                    // overwritten with the id the camera already references, so the link holds,
                    // and it is named after the camera, for example "Cam 1 target".
                    DataObject target = ManagerObjectsTargets.AddTarget();
                    target.Id = (dataObject as DataObjectVirtualCamera).DataObjectTargetId;

                    target.GetSettingName().Value = dataObject.GetName() + " target";
                }
                else if (dataObject.GetType() == typeof(DataObjectTarget))
                    ManagerObjectsTargets.Targets.Add(dataObject as DataObjectTarget);

                // charge le gameobject (group, mesh, vc ...)
                LoadObject(dataObject, (DataObject dataObjectLoaded) =>
                {
                    // This runs once the object is loaded. It parents the object, applies its
                    // stored transform and layer, re-parents each listed child id under the
                    // restored object, applies each sub-object's transform, raises
                    // ObjectsListChanged and then forwards the result. If no GameObject exists, it
                    // only logs a warning and forwards null.
                    DataObject dataObjectParent = GetDataObject(dataObject.GetSettingParentId().Value);

                    // child
                    SetGameObjectParent(dataObject, dataObjectParent);

                    // Applique le transform après SetGameObjectParent pour garantir que localPosition et position sont correctement initialisées
                    if (dataObject.GameObject != null)
                    {
                        dataObject.SetObjectPropertyTransform(null);
                        dataObject.UpdateGameObjectLayer();
                        // submesh
                        foreach (var subObject in subObjects)
                        {
                            if (subObject.Item2 != null)
                            {
                                foreach (var subObjectChild in subObject.Item2)
                                {
                                    SetParent(subObjectChild, dataObject.Id);
                                }
                            }

                            subObject.Item1.SetObjectPropertyTransform(null);
                        }

                        // In this branch the list event is raised before the caller's callback;
                        // the imported branch below raises them in the opposite order.
                        ObjectsListChanged?.Invoke(this, null);
                        objectLoadedCallBack.Invoke(dataObjectLoaded);
                    }
                    else
                    {
                        Debug.LogWarning("RestoreObject - GameObject null pour " + dataObject.GetSettingName().Value + ", transformation non appliquée.");
                        objectLoadedCallBack.Invoke(null);
                    }
                });
            }
            else
            {
                // Objets importes avec SetActive à false
                dataObject.GameObject.SetActive(true);
                // Imported objects were never removed from their lists, only hidden and flagged,
                // so undoing that and re-parenting is enough, with no loading and no frame delay.
                dataObject.Deleted = false;

                DataObject dataObjectParent = GetDataObject(dataObject.GetSettingParentId().Value);

                // child
                SetGameObjectParent(dataObject, dataObjectParent);
                // Applique le transform après SetGameObjectParent pour garantir que localPosition et position sont correctement initialisées
                dataObject.SetObjectPropertyTransform(null);

                // submesh
                foreach (var subObject in subObjects)
                {
                    if (subObject.Item2 != null)
                    {
                        foreach (var subObjectChild in subObject.Item2)
                        {
                            SetParent(subObjectChild, dataObject.Id);
                        }
                    }
                }

                dataObject.UpdateGameObjectLayer();

                // The callback runs synchronously here, unlike the loaded path above.
                objectLoadedCallBack.Invoke(dataObject);
                ObjectsListChanged?.Invoke(this, null);
            }
        }
    }

    public void CloneObject(Guid dataObjectSourceId, ObjectLoaded objectLoadedCallBack)
    {
        // A target on its own is never cloned, and for a target the callback is not invoked at
        // all. Targets are copied only as part of cloning their virtual camera.
        DataObject dataObjectSource = GetDataObject(dataObjectSourceId);

        // The clone is only created and added to its list. LoadObject is not called here, so the
        // callback receives an object that has not been loaded yet.
        if (dataObjectSource.GetType() != typeof(DataObjectTarget))
        {
            DataObject newObjectCloned = null;
            if (dataObjectSource.GetType() == typeof(DataObjectGroup))
            {
                newObjectCloned = dataObjectSource.Clone() as DataObjectGroup;
                ManagerObjectsGroups.Groups.Add(newObjectCloned as DataObjectGroup);

            }

            else if (dataObjectSource.GetType() == typeof(DataObjectMesh) || dataObjectSource.GetType().IsSubclassOf(typeof(DataObjectMesh)))
            {
                newObjectCloned = dataObjectSource.Clone() as DataObjectMesh;
                ManagerObjectsMeshes.Meshes.Add(newObjectCloned as DataObjectMesh);
            }

            else if (dataObjectSource.GetType() == typeof(DataObjectDolly))
            {
                newObjectCloned = dataObjectSource.Clone() as DataObjectDolly;
                ManagerObjectsDolly.Dollys.Add(newObjectCloned as DataObjectDolly);

            }
            else if (dataObjectSource.GetType().IsSubclassOf(typeof(DataObjectLightSystem)))
            { 
               
                // DataObjectLightSystem subclasses are tested before the exact
                // DataObjectLightFixture type. Both kinds end up in LightFixtures.
                newObjectCloned= dataObjectSource.Clone() as DataObjectLightSystem;
                ManagerObjectsLightFixtures.LightFixtures.Add(newObjectCloned as DataObjectLight);
            }
            else if( dataObjectSource.GetType() == typeof(DataObjectLightFixture))
            { 
                newObjectCloned= dataObjectSource.Clone() as DataObjectLightFixture;
                ManagerObjectsLightFixtures.LightFixtures.Add(newObjectCloned as DataObjectLight);
                // Fixture options are rebuilt from the concrete LightFixture component type on the
                // source's GameObject. If the source has no GameObject or no such component, this
                // step is skipped.
                if (dataObjectSource.GameObject!=null && dataObjectSource.GameObject.TryGetComponent<LightFixture>(out LightFixture lightFixture))
                    ManagerObjectsLightFixtures.SetLightFixtureOptions(newObjectCloned as DataObjectLightFixture, lightFixture.GetType());  
            }

            else if (dataObjectSource.GetType() == typeof(DataObjectVirtualCamera))
            {
                newObjectCloned = dataObjectSource.Clone() as DataObjectVirtualCamera;
                DataObjectVirtualCamera vc = newObjectCloned as DataObjectVirtualCamera;

                // The object whose id the clone holds in DataObjectTargetId is cloned as well, and
                // the copy's id is written back to the clone, so the two cameras do not share a
                // target.
                DataObjectTarget target = GetDataObject(vc.DataObjectTargetId).Clone() as DataObjectTarget;
                ManagerObjectsTargets.Targets.Add(target);
                vc.DataObjectTargetId = target.Id;

                ManagerObjectsVirtualCameras.VirtualCameras.Add(vc);
            }
            

            if (newObjectCloned != null)
            {
                // Only the top-level clone is renamed, for example "Lamp" becomes "Lamp - copy"; a
                // camera's cloned target keeps its name.
                newObjectCloned.GetSettingName().Value += " - copy";
            }

            // For a type matching no branch, the callback receives null.
            objectLoadedCallBack.Invoke(newObjectCloned);
        }
    }



    ////////////////////// SET DATA

    public bool GetVisibility(Guid dataObjectId, Guid dataMixerId)
    {
        // Visible means the object's layer mask shares at least one bit with the mixer's mask. For
        // example, an object mask of 0b0110 with a mixer mask of 0b0100 gives 0b0100, which is
        // greater than 0, so the object is visible.
        DataObject dataObject = GetDataObject(dataObjectId);
        LayerMask layerMask = ManagerMixers.GetDataMixer(dataMixerId).LayerMask;

        return (dataObject.LayerMask.Value & layerMask) > 0;
    }

    public void SetPosition(Guid dataObjectId, Vector3 position)
    {
        // The object's position property is set, then each direct child refreshes its own
        // properties from its GameObject through SetPropertyTransformFromObject. Grandchildren are
        // not refreshed, and an unknown id fails on the first call.
        GetDataObject(dataObjectId).SetPropertyPosition(position);

        List<DataObject> dataObjectChildren = GetDataObjectChildren(dataObjectId);
        foreach (var child in dataObjectChildren)
        {
            child.SetPropertyTransformFromObject();
        }
    }

    public void SetRotation(Guid dataObjectId, Vector3 rotation)
    {
        // Follows the same pattern as SetPosition: the rotation is set, then the direct children
        // are refreshed.
        GetDataObject(dataObjectId).SetPropertyRotation(rotation);

        List<DataObject> dataObjectChildren = GetDataObjectChildren(dataObjectId);
        foreach (var child in dataObjectChildren)
        {
            child.SetPropertyTransformFromObject();
        }
    }

    public void SetScale(Guid dataObjectId, Vector3 scale)
    {
        // Follows the same pattern as SetPosition: the scale is set, then the direct children are
        // refreshed.
        GetDataObject(dataObjectId).SetPropertyScale(scale);

        List<DataObject> dataObjectChildren = GetDataObjectChildren(dataObjectId);
        foreach (var child in dataObjectChildren)
        {
            child.SetPropertyTransformFromObject();
        }
    }

    public void SetTransform(Guid dataObjectId, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        // Position, rotation and scale are set in that order, and the children are refreshed once
        // after all three.
        DataObject dataObject = GetDataObject(dataObjectId);
        dataObject.SetPropertyPosition(position);
        dataObject.SetPropertyRotation(rotation);
        dataObject.SetPropertyScale(scale);

        List<DataObject> dataObjectChildren = GetDataObjectChildren(dataObjectId);
        foreach (var child in dataObjectChildren)
        {
            child.SetPropertyTransformFromObject();
        }
    }

    public void SetParent(Guid dataObjectId, Guid dataObjectIdParent)
    {
        // Changes the parent in both places, the parent-id setting and the transform, then stores
        // the object's new local transform so its properties stay relative to the new parent.
        // Guid.Empty as the parent means the scene root.
        DataObject dataObject = GetDataObject(dataObjectId);
        List<DataObject> dataObjectChildren = GetDataObjectChildren(dataObjectId);
        
        // S'assurer que dataObject et GameObject ne sont pas null
        if (dataObject == null || dataObject.GameObject == null)
        {
            Debug.LogWarning($"SetParent - DataObject ou GameObject null pour ID {dataObjectId}. Opération annulée.");
            return;
        }
        
        // This rejects parenting an object to itself or to one of its children, at any depth, which
        // would make a transform loop.
        bool IsUnder(DataObject child) => child.Id == dataObjectIdParent || GetDataObjectChildren(child.Id).Any(IsUnder);
        // Example: with A the parent of B and B the parent of C, SetParent(A, C) gets the children
        // [B]. IsUnder(B) is false on its own id, but B's children are [C], and C's id equals the
        // requested parent, so the request is refused.
        if (dataObjectId == dataObjectIdParent || dataObjectChildren.Any(IsUnder))
        {
            Debug.LogWarning("SetParent - Parent invalide : cycle détecté.");
            return;
        }

        // Met à jour la DataParameterParentId
        dataObject.GetSettingParentId().Value = dataObjectIdParent;
        
        // Met à jour le GameObject parent
        DataObject parent = GetDataObject(dataObjectIdParent);
        Debug.Log("PARENT >>> " + (parent != null ? parent.GetName() : "null"));
        Debug.Log($"SetParent - Avant: localPosition={dataObject.GameObject.transform.localPosition}, position={dataObject.GameObject.transform.position}");

        // The parent id is already stored at this point. A non-empty id that matches no object
        // still reaches SetGameObjectParent with a null parent, so the object goes to the root
        // while the setting keeps the unknown id.
        if (dataObjectIdParent == Guid.Empty)
        {
            // The world pose is captured, the object is detached without keeping it, then the pose
            // is written back. At the root localScale is the world scale, so lossyScale carries
            // over directly.
            Vector3 worldPosition = dataObject.GameObject.transform.position;
            Quaternion worldRotation = dataObject.GameObject.transform.rotation;
            Vector3 worldScale = dataObject.GameObject.transform.lossyScale;
            dataObject.GameObject.transform.SetParent(null, false);
            dataObject.GameObject.transform.position = worldPosition;
            dataObject.GameObject.transform.rotation = worldRotation;
            dataObject.GameObject.transform.localScale = worldScale;
        }
        else
        {
            SetGameObjectParent(dataObject, parent);
        }
        // SyncDataObjectTransform then copies the local values into the properties. For example,
        // an object at world (5,0,0) placed under an unrotated, unscaled parent at (2,0,0) ends up
        // with a stored position of (3,0,0).
        Debug.Log($"SetParent - Après SetGameObjectParent: localPosition={dataObject.GameObject.transform.localPosition}, position={dataObject.GameObject.transform.position}");

        // Force la synchronisation après réparentage
        SyncDataObjectTransform(dataObject);
        Debug.Log($"SetParent - Après SyncDataObjectTransform: localPosition={dataObject.GameObject.transform.localPosition}, position={dataObject.GameObject.transform.position}, GetPosition={dataObject.GetPosition()}");

        // Notifie les abonnés pour forcer une mise à jour de l'UI ou autres
        HierarchyChanged?.Invoke(dataObject, null);
    }

    private void SetGameObjectParent(DataObject dataObject, DataObject dataObjectParent)
    {
        // An object with no GameObject is ignored. A missing parent, or a parent with no
        // GameObject, sends the object to the scene root.
        if (dataObject?.GameObject == null)
        {
            return;
        }

        Transform parentTransform = null;
        if (dataObjectParent?.GameObject != null)
        {
            // Objects other than waypoints are attached to the dolly's child named "Dolly Cart",
            // so they move with the cart. If that child is missing, the transform is null and the
            // object goes to the root. Waypoints attach to the dolly itself.
            if (dataObjectParent.GetType() == typeof(DataObjectDolly) && dataObject.GetType() != typeof(DataObjectDollyWayPoint))
            {
                parentTransform = Unity.XR.CoreUtils.GameObjectUtils.GetNamedChild(dataObjectParent.GameObject, "Dolly Cart")?.transform;
            }
            else
            {
                parentTransform = dataObjectParent.GameObject.transform;
            }
        }
        // Because world position is kept, the local values change. Callers that want stored
        // properties to win must apply them afterwards, as LoadHierarchy and RestoreObject do.
        dataObject.GameObject.transform.SetParent(parentTransform, true); // true pour conserver la position monde
    }

    private void SyncDataObjectTransform(DataObject dataObject)
    {
        // Each value is written only when the object allows that kind of change and holds a
        // DataParameterVector3 under the matching key; anything else is left unchanged.
        if (dataObject == null || dataObject.GameObject == null)
        {
            return;
        }

        if (dataObject.IsMovable)
        {
            if (dataObject.GetProperty("position") is DataParameterVector3 posParam)
            {
                posParam.Value = dataObject.GameObject.transform.localPosition;
            }
        }
        if (dataObject.IsOrientable)
        {
            if (dataObject.GetProperty("rotation") is DataParameterVector3 rotParam)
            {
                // eulerAngles gives angles in the range 0 to 360, so a local yaw of -90 is stored
                // as 270.
                rotParam.Value = dataObject.GameObject.transform.localRotation.eulerAngles;
            }
        }
        if (dataObject.IsScalable)
        {
            if (dataObject.GetProperty("scale") is DataParameterVector3 scaleParam)
            {
                scaleParam.Value = dataObject.GameObject.transform.localScale;
            }
        }
    }

    public void SetVisibility(Guid dataObjectId, Guid dataMixerId, bool visibility)
    {
        // The mixer's mask bits are added to or removed from the object's mask, then the
        // GameObject's layer is updated from it.
        DataObject dataObject = GetDataObject(dataObjectId);
        LayerMask layerMask = ManagerMixers.GetDataMixer(dataMixerId).LayerMask;

        // OR adds the mixer's bits, and AND with the complement removes only those bits. For
        // example, hiding mixer 0b0010 from an object with mask 0b0011 leaves 0b0001.
        if (visibility)
            dataObject.LayerMask.Value |= layerMask;

        else
            dataObject.LayerMask.Value &= ~layerMask;

        dataObject.UpdateGameObjectLayer();
    }


    /////////////////// GET DATA 

    public DataObject GetDataObject(Guid dataObjectId)
    {
        // Check if dataObject is a group
        DataObject dataObject = ManagerObjectsGroups.Groups.Find(dataObject => dataObject.Id == dataObjectId);

        // Lists are searched in order: groups, meshes, dollies, each dolly's waypoints, lights,
        // virtual cameras, targets, then each addressable's UI objects. The first match is
        // returned, or null if there is none, so every lookup costs a linear scan.
        if (dataObject == null)
            dataObject = ManagerObjectsMeshes.Meshes.Find(dataObject => dataObject.Id == dataObjectId);

        if (dataObject == null)
            dataObject = ManagerObjectsDolly.Dollys.Find(dataObject => dataObject.Id == dataObjectId);

        if (dataObject == null)
        {
            foreach (DataObjectDolly dataObjectDolly in ManagerObjectsDolly.Dollys)
            {
                dataObject = dataObjectDolly.WayPoints.Find(dataObject => dataObject.Id == dataObjectId);
                if (dataObject != null)
                {
                    break;
                }
            }
        }

        if (dataObject == null)
            dataObject = ManagerObjectsLightFixtures.LightFixtures.Find(dataObject => dataObject.Id == dataObjectId);

        if (dataObject == null)
            dataObject = ManagerObjectsVirtualCameras.VirtualCameras.Find(dataObject => dataObject.Id == dataObjectId);

        if (dataObject == null)
            dataObject = ManagerObjectsTargets.Targets.Find(dataObject => dataObject.Id == dataObjectId);

        if (dataObject == null)
        {
            for (int i = 0; i < ManagerAddressables.Addressables.Count; i++)
            {
                dataObject = ManagerAddressables.Addressables[i].AddressableUIs.Find(dataObject => dataObject.Id == dataObjectId);

                if (dataObject != null)
                    break;
            }
        }

        return dataObject;
    }

    public DataObject GetDataObjectSelected()
    {
        return GetDataObject(dataObjectSelectedId);
    }

    public List<DataObject> GetDataObjects()
    {
        // A new list is built on every call, in the same order GetDataObject searches, with each
        // dolly's waypoints placed right after it. Callers such as LoadHierarchy therefore visit
        // parents and children in list order, not tree order.
        List<DataObject> dataObjects = new();

        foreach (DataObject dataObject in ManagerObjectsGroups.Groups)
        {
            dataObjects.Add(dataObject);
        }

        foreach (DataObject dataObject in ManagerObjectsMeshes.Meshes)
        {
            dataObjects.Add(dataObject);
        }

        foreach (DataObject dataObject in ManagerObjectsDolly.Dollys)
        {
            dataObjects.Add(dataObject);
            foreach (var wayPoint in (dataObject as DataObjectDolly).WayPoints)
            {
                dataObjects.Add(wayPoint);
            }
        }

        foreach (DataObject dataObject in ManagerObjectsLightFixtures.LightFixtures)
        {
            dataObjects.Add(dataObject);
        }

        foreach (DataObject dataObject in ManagerObjectsVirtualCameras.VirtualCameras)
        {
            dataObjects.Add(dataObject);
        }

        foreach (DataObject dataObject in ManagerObjectsTargets.Targets)
        {
            dataObjects.Add(dataObject);
        }

        foreach (var dataAddressable in ManagerAddressables.Addressables)
        {
            foreach (var addressableUI in dataAddressable.AddressableUIs)
            {
                dataObjects.Add(addressableUI);
            }
        }

        return dataObjects;
    }

    public List<DataObject> GetDataObjectChildren(Guid dataObjectId)
    {
        // Collects direct children only, matched by their parent-id setting; passing Guid.Empty
        // returns the root-level objects. For a dolly, all its waypoints are added whatever their
        // parent-id setting holds. This is what makes the cycle check in SetParent and the
        // detaching in DeleteObjectCoroutine include waypoints.
        List<DataObject> dataObjects = new();

        foreach (DataObject child in ManagerObjectsGroups.Groups.FindAll(child => child.GetSettingParentId().Value == dataObjectId))
        {
            dataObjects.Add(child);
        }

        foreach (DataObject child in ManagerObjectsMeshes.Meshes.FindAll(child => child.GetSettingParentId().Value == dataObjectId))
        {
            dataObjects.Add(child);
        }

        foreach (DataObject child in ManagerObjectsDolly.Dollys.FindAll(child => child.GetSettingParentId().Value == dataObjectId))
        {
            dataObjects.Add(child);
        }

        if (GetDataObject(dataObjectId) != null && GetDataObject(dataObjectId).GetType() == typeof(DataObjectDolly))
        {
            foreach (var wayPoint in (GetDataObject(dataObjectId) as DataObjectDolly).WayPoints)
            {
                dataObjects.Add(wayPoint);
            }
        }

        foreach (DataObject child in ManagerObjectsLightFixtures.LightFixtures.FindAll(child => child.GetSettingParentId().Value == dataObjectId))
        {
            dataObjects.Add(child);
        }

        foreach (DataObject child in ManagerObjectsVirtualCameras.VirtualCameras.FindAll(child => child.GetSettingParentId().Value == dataObjectId))
        {
            dataObjects.Add(child);
        }

        foreach (DataObject child in ManagerObjectsTargets.Targets.FindAll(child => child.GetSettingParentId().Value == dataObjectId))
        {
            dataObjects.Add(child);
        }

        foreach (var dataAddressable in ManagerAddressables.Addressables)
        {
            foreach (var addressableUI in dataAddressable.AddressableUIs.FindAll(child => child.GetSettingParentId().Value == dataObjectId))
            {
                dataObjects.Add(addressableUI);
            }
        }

        return dataObjects;
    }

    public List<DataObjectMesh> GetDataObjectMeshImportedSubObjects(Guid importedMeshId)
    {
        // Only objects whose exact type is DataObjectMeshImportedSubObject and that belong to the
        // given imported mesh are returned, in their order in Meshes.
        return ManagerObjectsMeshes.Meshes.FindAll(dataObject => dataObject.GetType() == typeof(DataObjectMeshImportedSubObject) && (dataObject as DataObjectMeshImportedSubObject).ImportedMeshId == importedMeshId);
    }

    public DataObjectMesh GetDataObjectMeshImportedSubObject(Guid meshImportedId, string gameObjectPath)
    {
        // Returns the first sub-object that matches both the imported mesh id and its GameObject
        // path, or null if none does.
        return ManagerObjectsMeshes.Meshes.Find(dataObject => dataObject.GetType() == typeof(DataObjectMeshImportedSubObject) &&
                                        (dataObject as DataObjectMeshImportedSubObject).ImportedMeshId == meshImportedId &&
                                        (dataObject as DataObjectMeshImportedSubObject).GameObjectPath == gameObjectPath);
    }

    public List<DataObject> GetDataObjectsWithAnimation(Guid animationId)
    {
        // Every object is rebuilt and scanned on each call.
        return GetDataObjects().FindAll(dataObject=> dataObject.AnimationIds.Contains(animationId));

    }

    public List<DataAnimation> GetObjectAnimations(Guid dataObjectId)
    {
        // Ids that ManagerAnimations does not know are skipped, and an unknown object gives an
        // empty list.
        List<DataAnimation> dataAnimations = new List<DataAnimation>();

        DataObject dataObject = GetDataObject(dataObjectId);
        if (dataObject != null)
        {
            foreach (Guid animationId in dataObject.AnimationIds)
            {
                DataAnimation dataAnimation = ManagerAnimations.GetDataAnimation(animationId);
                if (dataAnimation != null)
                    dataAnimations.Add(dataAnimation);
            }

        }

        return dataAnimations;
    }

    /////////////////// ANIMATIONS

    public void RemoveAnimations(Guid dataObjectId)
    {
        DataObject dataObject = GetDataObject(dataObjectId);
        if (dataObject != null)
        {
            // Indices are walked from the end, so if RemoveAnimation shrinks AnimationIds during
            // the loop, no remaining entry is skipped.
            for (int i = dataObject.AnimationIds.Count - 1; i >= 0; i--)
            {
                RemoveAnimation(dataObjectId, dataObject.AnimationIds[i]);
            }
        }
    }

    public void RemoveAnimation(Guid dataObjectId, Guid dataAnimationId)
    {
        // If a GameObject exists, the first AnimationPlayer with the matching AnimationId is
        // removed from its DataAnimation's player list and destroyed. The id is then removed from
        // the data object in every case.
        DataObject dataObject = GetDataObject(dataObjectId);
        if (dataObject != null)
        {
            if (dataObject.GameObject != null)
            {
                //On retire la partie runtime d'animation s'il y en a
                List<AnimationPlayer> animationPlayerComponents = new(dataObject.GameObject.GetComponents<AnimationPlayer>());
                AnimationPlayer animationPlayerComponent = animationPlayerComponents.Find(animationPlayerComponent => animationPlayerComponent.AnimationId == dataAnimationId);
                if (animationPlayerComponent != null)
                {
                    DataAnimation dataAnimation = ManagerAnimations.GetDataAnimation(dataAnimationId);
                    dataAnimation.AnimationPlayers.Remove(animationPlayerComponent);
                    GameObject.Destroy(animationPlayerComponent);
                }
            }

            // Enleve l'id de l'animation contenu dans le dataObject
            dataObject.RemoveAnimation(dataAnimationId);
        }
    }

    public void OnObjectListModified(object obj, EventArgs args)
    {
        // Re-raises ObjectsListChanged with the same sender and args. Its signature matches
        // EventHandler, so it can be subscribed to other managers' events.
        ObjectsListChanged?.Invoke(obj, args);
    }

}
