/*
 * Scene tests for Objects and the managers reached through Get. They cover adding each object type
 * to its manager, importing OBJ files whose 'o' and 'g' lines become named parts, and building
 * GameObjects from data. They also check hierarchy loading, deletion, restore, cloning, mixer
 * visibility bits, transforms, parenting, selection, queries and animation links. Frames are
 * driven by hand with EngineLoop.RunFrame, so work that waits for a frame happens only when a test
 * calls it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalteTix;
using UnityEngine;
using Xunit;

/// <summary>
/// An empty LightFixture subclass, used to see whether adding, loading or cloning by this type
/// keeps the exact fixture type.
/// </summary>
public class TestFixture : LightFixture { }

public class ObjectsTests : SceneTest
{
    /// <summary>
    /// The meshes manager's list itself, so tests see its order and count as it changes.
    /// </summary>
    List<DataObjectMesh> Meshes => Get<ManagerObjectsMeshes>().Meshes;

    /// <summary>
    /// Writes the content to pair.obj in the temp folder, overwriting any earlier file, and imports
    /// it. The result comes from the callback, so it is non-null only if the import calls back
    /// before AddDataObject returns; every import made here is named 'pair'.
    /// </summary>
    DataObjectMeshImported Import(string content)
    {
        string path = Path.Combine(Path.GetTempPath(), "pair.obj");
        File.WriteAllText(path, content);
        DataObjectMeshImported imported = null;
        Objects.AddDataObject(path, mesh => imported = mesh);
        return imported;
    }

    /// <summary>
    /// Left comes from an 'o' line and Right from a 'g' line; the vertex lines add no parts, so
    /// each import brings two sub-objects.
    /// </summary>
    DataObjectMeshImported ImportPair() => Import("o Left\nv 0 0 0\ng Right\nv 1 0 0\n");

    [Fact]
    public void AddByTypeAddsToTheRightManager()
    {
        int listChanges = 0;
        Objects.ObjectsListChanged += (sender, args) => listChanges++;

        // AddDataObject returns the new object, and Contains checks that it went into the groups
        // manager's list.
        Assert.Contains(Objects.AddDataObject(typeof(DataObjectGroup)), Get<ManagerObjectsGroups>().Groups);
        Assert.Contains(Objects.AddDataObject(typeof(DataObjectMeshCameraFacingPlane)), Meshes);
        Assert.IsType<DataObjectLightSystem>(Objects.AddDataObject(typeof(DataObjectLightSystem)));
        Assert.IsType<DataObjectLightFixture>(Objects.AddDataObject(typeof(DataObjectLightFixture)));
        // Adding a LightFixture subclass by type gives a DataObjectLightFixture whose
        // LightFixtureType records that subclass.
        Assert.Equal(typeof(TestFixture), (Objects.AddDataObject(typeof(TestFixture)) as DataObjectLightFixture).LightFixtureType);
        // The light system and both fixtures land in the light fixtures manager, hence three.
        Assert.Equal(3, Get<ManagerObjectsLightFixtures>().LightFixtures.Count);
        DataObjectVirtualCamera camera = Objects.AddDataObject(typeof(DataObjectVirtualCamera)) as DataObjectVirtualCamera;
        // Adding a camera also makes its target, reachable through DataObjectTargetId.
        Assert.IsType<DataObjectTarget>(Objects.GetDataObject(camera.DataObjectTargetId));
        Assert.Contains(Objects.AddDataObject(typeof(DataObjectTarget)), Get<ManagerObjectsTargets>().Targets);
        Assert.Equal(2, (Objects.AddDataObject(typeof(DataObjectDolly)) as DataObjectDolly).WayPoints.Count);
        // Eight add calls raised nine changes, so one of them reported more than once.
        Assert.Equal(9, listChanges);

        // The plain mesh base type is refused: null comes back and the count stays at nine.
        Assert.Null(Objects.AddDataObject(typeof(DataObjectMesh)));
        Assert.Equal(9, listChanges);
    }

    [Fact]
    public void AddPrimitivesOfTheirType()
    {
        // Adding by primitive kind gives a plain primitive object named after the kind.
        DataObjectMeshPrimitive cube = Assert.IsType<DataObjectMeshPrimitive>(Objects.AddDataObject(DataObjectMeshPrimitive.PrimitiveTypes.Cube));
        DataObjectMeshPrimitive sphere = Assert.IsType<DataObjectMeshPrimitive>(Objects.AddDataObject(DataObjectMeshPrimitive.PrimitiveTypes.Sphere));
        Assert.Equal(("Cube", DataObjectMeshPrimitive.PrimitiveTypes.Cube), (cube.GetName(), cube.PrimitiveType));
        Assert.Equal(("Sphere", DataObjectMeshPrimitive.PrimitiveTypes.Sphere), (sphere.GetName(), sphere.PrimitiveType));
        Assert.Equal(new DataObjectMesh[] { cube, sphere }, Meshes);
    }

    [Fact]
    public void ImportAnObjFileAsAMeshWithItsObjects()
    {
        DataObjectMeshImported mesh = ImportPair();

        // The mesh is named after the file name without extension, and FileName keeps the full
        // path.
        Assert.Equal(("pair", Path.Combine(Path.GetTempPath(), "pair.obj")), (mesh.GetName(), mesh.FileName));
        // Parts come back in file order, each named after its OBJ object.
        Assert.Equal(new[] { "Left", "Right" }, Objects.GetDataObjectMeshImportedSubObjects(mesh.Id).Select(subObject => subObject.GetName()));
        DataObjectMesh right = Objects.GetDataObjectMeshImportedSubObject(mesh.Id, "Right");
        // A part's parent setting holds the mesh id, and its GameObject sits directly under the
        // mesh's.
        Assert.Equal(mesh.Id, right.GetSettingParentId().Value);
        Assert.Same(mesh.GameObject.transform, right.GameObject.transform.parent);

        // missing starts as the mesh, so the null check shows the callback did run, with null, for
        // a file that does not exist; a count of three shows nothing was added.
        DataObjectMeshImported missing = mesh;
        Objects.AddDataObject("no such file.obj", imported => missing = imported);
        Assert.Null(missing);
        Assert.Equal(3, Meshes.Count);
    }

    [Fact]
    public void LoadBuildsEachGameObjectFromItsData()
    {
        DataObject group = Objects.AddDataObject(typeof(DataObjectGroup));
        group.SetPropertyPosition(new Vector3(1, 2, 3));
        // Mask 0b100 has only bit 2 set, and the loaded GameObject's layer is checked to be 2.
        group.LayerMask.Value = 0b100;
        (group.Settings[2] as DataParameterBoolean).Value = false;
        // Settings[2] set to false above makes the built GameObject inactive; Load returns the
        // same data object it was given.
        Assert.Same(group, Load(group));
        Assert.Equal("Group", group.GameObject.name);
        // The GameObject carries a SelectableObject holding the data object's id.
        Assert.Equal(group.Id, group.GameObject.GetComponent<SelectableObject>().DataObjectId);
        Assert.Equal(new Vector3(1, 2, 3), group.GameObject.transform.localPosition);
        Assert.Equal(2, group.GameObject.layer);
        Assert.False(group.GameObject.activeSelf);

        Assert.Equal("Cube", AddLoadedCube().GameObject.name);
        Assert.NotNull(AddLoaded(typeof(TestFixture)).GameObject.GetComponent<TestFixture>());
        DataObjectVirtualCamera camera = AddLoaded(typeof(DataObjectVirtualCamera)) as DataObjectVirtualCamera;
        // Loading a camera loads its target as well.
        Assert.True(Objects.GetDataObject(camera.DataObjectTargetId).Loaded);
        DataObjectDolly dolly = AddLoaded(typeof(DataObjectDolly)) as DataObjectDolly;
        // A dolly's GameObject gets a child named 'Dolly Cart', and its way points are parented to
        // the dolly's own GameObject.
        Assert.NotNull(dolly.GameObject.transform.Find("Dolly Cart"));
        Assert.All(dolly.WayPoints, wayPoint => Assert.Same(dolly.GameObject.transform, wayPoint.GameObject.transform.parent));
        AssertNear(new Vector3(0, 0, 5), dolly.WayPoints[1].GameObject.transform.position);

        DataObjectMeshImported mesh = ImportPair();
        GameObject imported = mesh.GameObject;
        // With the imported GameObject destroyed, Load must rebuild it and bind each part to the
        // new child of the same name.
        UnityEngine.Object.Destroy(imported);
        Assert.Same(mesh, Load(mesh));
        Assert.Same(mesh.GameObject.transform.Find("Left").gameObject, Objects.GetDataObjectMeshImportedSubObject(mesh.Id, "Left").GameObject);

        // The group's GameObject still exists from its first Load, so loading it again gives null,
        // unlike the mesh, whose GameObject had been destroyed.
        Assert.Null(Load(group));
    }

    [Fact]
    public void LoadHierarchyParentsShowsAndReportsEachObject()
    {
        DataObject group = AddLoaded(typeof(DataObjectGroup));
        DataObject cube = AddLoadedCube();
        DataObject hidden = AddLoadedCube();
        DataObject deleted = AddLoadedCube();
        // The parent is set through the setting alone, not through SetParent, so the parenting
        // checked below is LoadHierarchy's work.
        cube.GetSettingParentId().Value = group.Id;
        (cube.GetProperty("position") as DataParameterVector3).Value = new Vector3(0, 1, 0);
        (hidden.Settings[2] as DataParameterBoolean).Value = false;
        deleted.Deleted = true;
        group.SetPropertyPosition(new Vector3(5, 0, 0));

        // Captures the text written while LoadHierarchy runs, for the progress checks below.
        string log = Log(Objects.LoadHierarchy);

        Assert.Same(group.GameObject.transform, cube.GameObject.transform.parent);
        // Local (0,1,0) under the group at (5,0,0), with unit scale and no rotation, gives world
        // (5,1,0).
        AssertNear(new Vector3(5, 1, 0), cube.GameObject.transform.position);
        Assert.False(hidden.GameObject.activeSelf);
        // A deleted object still gets a GameObject, but it is left inactive.
        Assert.False(deleted.GameObject.activeSelf);
        // Four objects give four sub-steps in the progress report.
        Assert.Contains("Hierarchy: 4 sub-steps", log);
        Assert.Contains("Hierarchy - Group 100%", log);
        Assert.Contains("(overall 100%)", log);
    }

    [Fact]
    public void DeleteMovesChildrenOutAndRemovesTheObjectAtTheEndOfTheFrame()
    {
        DataObject group = AddLoaded(typeof(DataObjectGroup));
        DataObject cube = AddLoadedCube();
        Objects.SetParent(cube.Id, group.Id);
        // The cube sits at local zero under the group, so raising the group to y = 3 puts the cube
        // at world (0,3,0).
        Objects.SetPosition(group.Id, new Vector3(0, 3, 0));
        GameObject groupGameObject = group.GameObject;
        Objects.DataObjectSelectedId = group.Id;
        List<object> changes = new List<object>();
        Objects.ObjectsListChanged += (sender, args) => changes.Add(sender);

        // Deleting clears the selection at once, but the object stays findable until a frame has
        // run.
        Objects.DeleteObject(group.Id);
        Assert.Equal(Guid.Empty, Objects.DataObjectSelectedId);
        Assert.NotNull(Objects.GetDataObject(group.Id));
        EngineLoop.RunFrame();

        Assert.Null(Objects.GetDataObject(group.Id));
        // The engine's == makes a destroyed GameObject equal to null even though the reference is
        // still held.
        Assert.True(groupGameObject == null);
        // The child moves to the root and keeps its world position (0,3,0).
        Assert.Null(cube.GameObject.transform.parent);
        AssertNear(new Vector3(0, 3, 0), cube.GameObject.transform.position);
        // Only one list change is raised, sent by the deleted group.
        Assert.Equal(new object[] { group }, changes);

        // A part of an imported mesh is not removed on delete: it stays in Meshes, marked Deleted,
        // with its GameObject inactive.
        DataObject left = Objects.GetDataObjectMeshImportedSubObject(ImportPair().Id, "Left");
        Objects.DeleteObject(left.Id);
        EngineLoop.RunFrame();
        Assert.Contains(left, Meshes);
        Assert.True(left.Deleted);
        Assert.False(left.GameObject.activeSelf);
    }

    [Fact]
    public void DeleteObjectsEmptiesEveryListAndScene()
    {
        DataObjectDolly dolly = AddLoaded(typeof(DataObjectDolly)) as DataObjectDolly;
        // The list holds the objects added here and then every listed object, including the way
        // points and the camera's target; duplicates do no harm to the check.
        List<DataObject> all = new List<DataObject> { AddLoaded(typeof(DataObjectGroup)), AddLoadedCube(), AddLoaded(typeof(DataObjectLightSystem)), AddLoaded(typeof(DataObjectVirtualCamera)), dolly, dolly.WayPoints[0] };
        all.AddRange(Objects.GetDataObjects());

        Objects.DeleteObjects();

        Assert.Empty(Objects.GetDataObjects());
        Assert.All(all, dataObject => Assert.True(dataObject.GameObject == null));
    }

    [Fact]
    public void RestoreBringsDeletedObjectsBack()
    {
        DataObject group = AddLoaded(typeof(DataObjectGroup));
        DataObjectMeshImported mesh = ImportPair();
        // The parts are captured before the mesh is deleted so they can be handed back to
        // RestoreObject.
        List<DataObjectMesh> subObjects = Objects.GetDataObjectMeshImportedSubObjects(mesh.Id);
        DataObjectDolly dolly = AddLoaded(typeof(DataObjectDolly)) as DataObjectDolly;
        List<DataObjectDollyWayPoint> wayPoints = dolly.WayPoints.ToList();
        DataObjectVirtualCamera camera = AddLoaded(typeof(DataObjectVirtualCamera)) as DataObjectVirtualCamera;
        foreach (DataObject dataObject in new DataObject[] { group, mesh, dolly, camera })
            Objects.DeleteObject(dataObject.Id);
        // A part of a second import is deleted as well, which only hides it.
        DataObject right = Objects.GetDataObjectMeshImportedSubObject(ImportPair().Id, "Right");
        Objects.DeleteObject(right.Id);
        EngineLoop.RunFrame();
        // After the frame, that part is the only listed object whose GameObject still exists but
        // is inactive.
        Assert.Equal(new[] { right }, Objects.GetDataObjects().Where(dataObject => dataObject.GameObject != null && dataObject.GameObject.activeSelf == false));

        List<DataObject> restored = new List<DataObject>();
        Objects.RestoreObject(group, new(), null, restored.Add);
        // Each part is passed together with a list holding its own id.
        Objects.RestoreObject(mesh, subObjects.Select(subObject => (subObject, new List<Guid> { subObject.Id })).ToList(), null, restored.Add);
        Objects.RestoreObject(dolly, new(), wayPoints, restored.Add);
        Objects.RestoreObject(camera, new(), null, restored.Add);
        Objects.RestoreObject(right, new(), null, restored.Add);
        EngineLoop.RunFrame();

        // The callbacks come in this order, not in call order: the part, whose GameObject was
        // never destroyed, is reported first.
        Assert.Equal(new[] { right, group, mesh, dolly, camera }, restored);
        Assert.All(restored, dataObject => Assert.True(dataObject.GameObject.activeSelf));
        Assert.False(right.Deleted);
        // Parts return under the mesh, way points under the dolly, and the target under the
        // camera.
        Assert.All(subObjects, subObject => Assert.Same(mesh.GameObject.transform, subObject.GameObject.transform.parent));
        Assert.All(wayPoints, wayPoint => Assert.Same(dolly.GameObject.transform, wayPoint.GameObject.transform.parent));
        DataObjectTarget target = Get<ManagerObjectsTargets>().GetDataTarget(camera.DataObjectTargetId);
        Assert.Same(camera.GameObject.transform, target.GameObject.transform.parent);
    }

    [Fact]
    public void CloneCopiesAnObjectUnderANewIdButNotATargetAlone()
    {
        DataObject group = AddLoaded(typeof(DataObjectGroup));
        DataObject cube = AddLoadedCube();
        DataObjectDolly dolly = AddLoaded(typeof(DataObjectDolly)) as DataObjectDolly;
        DataObject fixture = AddLoaded(typeof(TestFixture));
        (fixture as DataObjectLightFixture).LightFixtureType = typeof(LightFixture);
        DataObjectVirtualCamera camera = AddLoaded(typeof(DataObjectVirtualCamera)) as DataObjectVirtualCamera;

        List<DataObject> clones = new List<DataObject>();
        // The last source is the camera's target; cloning a target alone gives no clone, so six
        // calls yield five clones.
        foreach (DataObject source in new[] { group, cube, dolly, fixture, camera, Objects.GetDataObject(camera.DataObjectTargetId) })
            Objects.CloneObject(source.Id, clones.Add);

        // Each clone is named after its source with ' - copy' added.
        Assert.Equal(new[] { "Group - copy", "Cube - copy", "Dolly - copy", "Light - copy", "Virtual camera - copy" }, clones.Select(clone => clone.GetName()));
        Assert.All(clones, clone => Assert.Same(clone, Objects.GetDataObject(clone.Id)));
        // The dolly clone has way points of its own, not the source's.
        Assert.DoesNotContain((clones[2] as DataObjectDolly).WayPoints[0], dolly.WayPoints);
        // The fixture clone reports TestFixture, though the source's LightFixtureType was changed
        // to LightFixture before cloning.
        Assert.Equal(typeof(TestFixture), (clones[3] as DataObjectLightFixture).LightFixtureType);
        DataObjectVirtualCamera cameraClone = clones[4] as DataObjectVirtualCamera;
        Assert.NotEqual(camera.DataObjectTargetId, cameraClone.DataObjectTargetId);
        // The camera clone got a target of its own, so two targets exist.
        Assert.Equal(2, Get<ManagerObjectsTargets>().Targets.Count);
        Assert.Same(cameraClone, Load(cameraClone));
        // Once loaded, the clone's new target sits under the clone's GameObject.
        Assert.Same(cameraClone.GameObject.transform, Objects.GetDataObject(cameraClone.DataObjectTargetId).GameObject.transform.parent);
    }

    [Fact]
    public void VisibilitySetsAndClearsOnlyTheMixersBits()
    {
        // The mixer owns bit 3 (0b1000) of an object's layer mask.
        DataMixer mixer = new DataMixer { LayerMask = 0b1000 };
        Get<ManagerMixers>().Mixers.Add(mixer);
        DataObject cube = AddLoadedCube();

        Objects.SetVisibility(cube.Id, mixer.Id, true);
        // Showing ORs that bit into the cube's mask, 0b0001 | 0b1000 = 0b1001, and the
        // GameObject's layer becomes 3, the highest set bit.
        Assert.Equal((0b1001, 3, true), (cube.LayerMask.Value, cube.GameObject.layer, Objects.GetVisibility(cube.Id, mixer.Id)));

        Objects.SetVisibility(cube.Id, mixer.Id, false);
        // Hiding clears only that bit, 0b1001 & ~0b1000 = 0b0001, so the cube's own bit 0 stays
        // and the layer becomes 0.
        Assert.Equal((0b0001, 0, false), (cube.LayerMask.Value, cube.GameObject.layer, Objects.GetVisibility(cube.Id, mixer.Id)));
    }

    [Fact]
    public void TransformsAreStoredAppliedAndRefreshedOnChildren()
    {
        DataObject group = AddLoaded(typeof(DataObjectGroup));
        DataObject cube = AddLoadedCube();
        Objects.SetParent(cube.Id, group.Id);
        // The cube's local position is changed on the GameObject directly, not through its data.
        cube.GameObject.transform.localPosition = new Vector3(0, 0, 2);

        Objects.SetPosition(group.Id, new Vector3(1, 0, 0));
        Objects.SetRotation(group.Id, new Vector3(0, 90, 0));
        Objects.SetScale(group.Id, new Vector3(2, 2, 2));
        // The cube's stored position is its local (0,0,2), not its world position.
        AssertNear(new Vector3(0, 0, 2), cube.GetPosition());
        // (0,0,2) scaled by 2 is (0,0,4); turned 90° about y it is (4,0,0); moved by the group's
        // (1,0,0) it is (5,0,0).
        AssertNear(new Vector3(5, 0, 0), cube.GameObject.transform.position);

        Objects.SetTransform(cube.Id, new Vector3(1, 1, 1), new Vector3(0, 0, 45), Vector3.one);
        // SetTransform writes the local pose: a 45° turn about z reads back as Euler angles
        // (0,0,45).
        AssertNear(new Vector3(0, 0, 45), cube.GameObject.transform.localRotation.eulerAngles);
        AssertNear(new Vector3(1, 1, 1), cube.GameObject.transform.localPosition);
    }

    [Fact]
    public void SetParentKeepsTheWorldPoseAndRefusesLoops()
    {
        DataObject group = AddLoaded(typeof(DataObjectGroup));
        DataObject cube = AddLoadedCube();
        // The group sits at x = 1 with scale 3 and the cube at x = 4 with scale 6, both at the
        // root.
        Objects.SetTransform(group.Id, new Vector3(1, 0, 0), Vector3.zero, new Vector3(3, 3, 3));
        Objects.SetTransform(cube.Id, new Vector3(4, 0, 0), Vector3.zero, new Vector3(6, 6, 6));
        List<object> changes = new List<object>();
        Objects.HierarchyChanged += (sender, args) => changes.Add(sender);

        Objects.SetParent(cube.Id, group.Id);
        Assert.Equal(group.Id, cube.GetSettingParentId().Value);
        // Parenting keeps the world pose: local x is (4 - 1) / 3 = 1, local scale is 6 / 3 = 2,
        // and world x stays 4.
        AssertNear(new Vector3(1, 0, 0), cube.GetPosition());
        AssertNear(new Vector3(2, 2, 2), (cube.GetProperty("scale") as DataParameterVector3).Value);
        AssertNear(new Vector3(4, 0, 0), cube.GameObject.transform.position);

        DataObject inner = AddLoaded(typeof(DataObjectGroup));
        Objects.SetParent(inner.Id, cube.Id);
        // With inner under cube under group, putting group under itself, its child or its
        // grandchild would make a loop; all three moves are refused.
        Objects.SetParent(group.Id, group.Id);
        Objects.SetParent(group.Id, cube.Id);
        Objects.SetParent(group.Id, inner.Id);
        Assert.Equal(Guid.Empty, group.GetSettingParentId().Value);
        Assert.Null(group.GameObject.transform.parent);
        // Refused moves raise no HierarchyChanged; only the two accepted ones did, each sent by
        // the moved object.
        Assert.Equal(new[] { cube, inner }, changes);

        Objects.SetParent(cube.Id, Guid.Empty);
        // Back at the root, local scale returns to the world scale 6 and the stored position to
        // world x = 4.
        AssertNear(new Vector3(6, 6, 6), cube.GameObject.transform.localScale);
        AssertNear(new Vector3(4, 0, 0), cube.GetPosition());

        DataObject dolly = AddLoaded(typeof(DataObjectDolly));
        Objects.SetParent(cube.Id, dolly.Id);
        // Parenting to a dolly puts the GameObject under the dolly's 'Dolly Cart' child rather
        // than the dolly's own GameObject.
        Assert.Equal("Dolly Cart", cube.GameObject.transform.parent.name);
    }

    [Fact]
    public void SelectionFiresWithTheObjectAndFollowsAMouseDown()
    {
        DataObject cube = AddLoadedCube();
        List<object> selected = new List<object>();
        Objects.ObjectSelectedChanged += (sender, args) => selected.Add(sender);

        Objects.DataObjectSelectedId = cube.Id;
        Objects.DataObjectSelectedId = Guid.Empty;
        // The OnMouseDown message, as a click would send it, selects the cube again.
        cube.GameObject.SendMessage("OnMouseDown");

        // The event's sender is the selected object, or null when the selection is cleared.
        Assert.Equal(new object[] { cube, null, cube }, selected);
        Assert.Equal(cube.Id, Objects.DataObjectSelectedId);
    }

    [Fact]
    public void QueriesFindEveryKindOfObject()
    {
        DataObject group = Objects.AddDataObject(typeof(DataObjectGroup));
        DataObject cube = Objects.AddDataObject(DataObjectMeshPrimitive.PrimitiveTypes.Cube);
        DataObjectDolly dolly = Objects.AddDataObject(typeof(DataObjectDolly)) as DataObjectDolly;
        DataObject light = Objects.AddDataObject(typeof(DataObjectLightSystem));
        DataObjectVirtualCamera camera = Objects.AddDataObject(typeof(DataObjectVirtualCamera)) as DataObjectVirtualCamera;
        DataObject target = Objects.GetDataObject(camera.DataObjectTargetId);
        // The addressable UI object is not added through AddDataObject; it is reached through an
        // addressable in the addressables manager.
        DataObjectAddressableUI addressableUI = new DataObjectAddressableUI();
        addressableUI.Initialize();
        DataAddressable addressable = new DataAddressable();
        addressable.AddressableUIs.Add(addressableUI);
        Get<ManagerAddressables>().Addressables.Add(addressable);

        List<DataObject> all = new List<DataObject> { group, cube, dolly, dolly.WayPoints[0], dolly.WayPoints[1], light, camera, target, addressableUI };
        // GetDataObjects lists them in this order: group, mesh, dolly, its way points, light,
        // camera, its target, then addressable UI objects.
        Assert.Equal(all, Objects.GetDataObjects());
        Assert.All(all, dataObject => Assert.Same(dataObject, Objects.GetDataObject(dataObject.Id)));

        cube.GetSettingParentId().Value = group.Id;
        addressableUI.GetSettingParentId().Value = group.Id;
        // Children are found by the parent setting alone, here set directly, and they include an
        // addressable UI object.
        Assert.Equal(new[] { cube, addressableUI }, Objects.GetDataObjectChildren(group.Id));
        // A dolly's way points count as its children.
        Assert.Equal(dolly.WayPoints, Objects.GetDataObjectChildren(dolly.Id));
    }

    [Fact]
    public void AnimationsAreFoundAndRemovedFromTheObject()
    {
        DataObject cube = AddLoadedCube();
        ManagerAnimations animations = Get<ManagerAnimations>();
        // Each of the two animations is linked three ways: a player component on the cube, that
        // player in the animation's list, and the id in the cube's AnimationIds.
        for (int i = 0; i < 2; i++)
        {
            DataAnimation animation = new DataAnimation();
            animations.Animations.Add(animation);
            AnimationPlayer player = cube.GameObject.AddComponent<AnimationPlayer>();
            player.AnimationId = animation.Id;
            animation.AnimationPlayers.Add(player);
            cube.AnimationIds.Add(animation.Id);
        }

        // Only the cube uses animation 1, and the cube's animations come back in the manager's
        // order.
        Assert.Equal(new[] { cube }, Objects.GetDataObjectsWithAnimation(animations.Animations[1].Id));
        Assert.Equal(animations.Animations, Objects.GetObjectAnimations(cube.Id));

        // Removing one animation drops its id from the cube, its player from the animation, and
        // that player component from the GameObject; the other animation's links stay whole.
        Objects.RemoveAnimation(cube.Id, animations.Animations[0].Id);
        Assert.Equal(new[] { animations.Animations[1].Id }, cube.AnimationIds);
        Assert.Empty(animations.Animations[0].AnimationPlayers);
        Assert.Single(cube.GameObject.GetComponents<AnimationPlayer>());

        // A group now also refers to animation 0, and the cube gets that id back at the front with
        // no player behind it.
        Objects.AddDataObject(typeof(DataObjectGroup)).AnimationIds.Add(animations.Animations[0].Id);
        cube.AnimationIds.Insert(0, animations.Animations[0].Id);
        Objects.RemoveAnimations(cube.Id);
        Assert.Empty(cube.AnimationIds);
        Assert.Empty(cube.GameObject.GetComponents<AnimationPlayer>());
        // RemoveAnimations clears every id and player of the cube, including the entry in
        // animation 1's player list.
        Assert.Empty(animations.Animations[1].AnimationPlayers);
    }
}
