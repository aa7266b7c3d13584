/*
 * Tests how camera targets follow the life of their virtual camera. Each test starts from the
 * fresh, first-framed scene set up by SceneTest, then adds a camera through the objects manager
 * and loads it. The test reaches the camera's target by the id stored on the camera. It then
 * drives the target through locking, dragging, undo, unloading and deleting, running extra frames
 * where an update only shows on the next frame.
 */
using TalteTix;
using UnityEngine;
using Xunit;

public class TargetsTests : SceneTest
{
    ManagerObjectsTargets Targets => Get<ManagerObjectsTargets>();

    /// <summary>
    /// The `as` cast yields null if the loaded object is not a virtual camera, so later member
    /// access would throw instead of failing an assertion.
    /// </summary>
    DataObjectVirtualCamera AddLoadedCamera() => Load(Objects.AddDataObject(typeof(DataObjectVirtualCamera))) as DataObjectVirtualCamera;

    DataObjectTarget TargetOf(DataObjectVirtualCamera camera) => Targets.GetDataTarget(camera.DataObjectTargetId);

    [Fact]
    public void AddingACameraAddsItsLinkedTarget()
    {
        // The camera is added but never loaded, which shows the linked target is created as data
        // at once, before any load.
        DataObjectVirtualCamera camera = Get<ManagerObjectsVirtualCameras>().AddObjectVirtualCamera(null);

        DataObjectTarget target = Assert.Single(Targets.Targets);
        Assert.Equal("Camera target", target.GetName());
        Assert.Equal(target.Id, camera.DataObjectTargetId);
        Assert.Same(camera, Get<ManagerObjectsVirtualCameras>().GetDataVirtualCameraOfTarget(target.Id));
    }

    [Fact]
    public void LoadingACameraLoadsItsTargetAndLoadTargetsReloadsThem()
    {
        DataObjectVirtualCamera camera = AddLoadedCamera();
        DataObjectTarget target = TargetOf(camera);
        Assert.True(target.Loaded);
        Assert.Equal("Virtual camera - Target", target.GameObject.name);
        Assert.Equal(target.Id, target.GameObject.GetComponent<SelectableObject>().DataObjectId);

        // Unloading first makes LoadTargets do a real reload, and the two frames match what
        // SceneTest.Load runs for a single object.
        Targets.UnloadTargets();
        int loadedCallBacks = 0;
        string log = Log(() =>
        {
            Targets.LoadTargets(() => loadedCallBacks++);
            EngineLoop.RunFrame();
            EngineLoop.RunFrame();
        });

        Assert.Equal(1, loadedCallBacks);
        Assert.True(target.Loaded);
        // The log is checked for the progress line reporting the target fully loaded.
        Assert.Contains("Targets - Virtual camera - Target 100%", log);
    }

    [Fact]
    public void AFocusTargetFollowsItsCameraOnTheNextFrame()
    {
        DataObjectVirtualCamera camera = AddLoadedCamera();
        DataObjectTarget target = TargetOf(camera);
        Assert.Equal(DataObjectTarget.TargetTypes.Focus, target.TargetType);
        Assert.Same(camera.GameObject.transform, target.GameObject.transform.parent);
        // The focus target starts at the default distance of 5 along the camera's forward axis,
        // with the camera at the origin.
        AssertNear(new Vector3(0, 0, 5), target.GameObject.transform.position);

        // Turning 90 degrees about Y points forward along +X, so a focus of 10 from (1,2,3) gives
        // (11,2,3), but only after a frame runs.
        Objects.SetTransform(camera.Id, new Vector3(1, 2, 3), new Vector3(0, 90, 0), Vector3.one);
        (camera.GetProperty("focusDistance") as DataParameterFloat).Value = 10;
        EngineLoop.RunFrame();

        AssertNear(new Vector3(11, 2, 3), target.GameObject.transform.position);
    }

    [Fact]
    public void LockingToTheTargetFreesItWhereItWasAndUnlockingFocusesItAgain()
    {
        DataObjectVirtualCamera camera = AddLoadedCamera();
        DataObjectTarget target = TargetOf(camera);
        GameObject focusGameObject = target.GameObject;

        // Locking swaps in a new GameObject: the old one is destroyed and the new one is
        // unparented at the same place.
        camera.GetSettingLockedToTarget().Value = true;

        Assert.Equal(DataObjectTarget.TargetTypes.Direction, target.TargetType);
        Assert.True(focusGameObject == null);
        Assert.Null(target.GameObject.transform.parent);
        AssertNear(new Vector3(0, 0, 5), target.GameObject.transform.position);
        Assert.False(target.XAxisLocked || target.YAxisLocked);

        // Unlocking reparents the target to the camera and locks both its X and Y axes again.
        camera.GetSettingLockedToTarget().Value = false;

        Assert.Equal(DataObjectTarget.TargetTypes.Focus, target.TargetType);
        Assert.Same(camera.GameObject.transform, target.GameObject.transform.parent);
        Assert.True(target.XAxisLocked && target.YAxisLocked);

        target.GameObject.transform.position = new Vector3(0, 0, 7);
        target.GameObject.SendMessage("OnMouseDrag");
        target.GameObject.SendMessage("OnMouseUp");
        Assert.Equal(7, camera.CameraFocus, 3);
        Assert.Single(Get<ManagerCommands>().Commands);
    }

    [Fact]
    public void DraggingAFocusTargetSetsTheFocusAndOneUndoBringsItBack()
    {
        DataObjectVirtualCamera camera = AddLoadedCamera();
        GameObject target = TargetOf(camera).GameObject;
        ManagerCommands commands = Get<ManagerCommands>();

        // Each drag updates the focus at once, but no command is recorded until the mouse is
        // released.
        target.transform.position = new Vector3(0, 0, 7);
        target.SendMessage("OnMouseDrag");
        target.transform.position = new Vector3(0, 0, 8);
        target.SendMessage("OnMouseDrag");
        Assert.Equal(8, camera.CameraFocus, 3);
        Assert.Empty(commands.Commands);

        target.SendMessage("OnMouseUp");
        Assert.Single(commands.Commands);
        Assert.Equal(8, (camera.GetProperty("focusDistance") as DataParameterFloat).Value, 3);

        // The two drags form one command, so a single undo goes back to the starting focus of 5.
        commands.Undo();
        Assert.Equal(5, camera.CameraFocus);
    }

    [Fact]
    public void UnloadingKeepsTheDataAndDeletingRemovesIt()
    {
        DataObjectVirtualCamera camera = AddLoadedCamera();
        DataObjectTarget target = TargetOf(camera);
        GameObject gameObject = target.GameObject;

        // Unloading destroys the GameObject but keeps the target data reachable by id.
        Targets.UnloadTargets();
        Assert.True(gameObject == null);
        Assert.False(target.Loaded);
        Assert.Same(target, Targets.GetDataTarget(target.Id));

        Targets.DeleteTarget(target.Id);
        Assert.Null(Targets.GetDataTarget(target.Id));

        Targets.AddTarget();
        Targets.DeleteTargets();
        Assert.Empty(Targets.Targets);
    }
}
