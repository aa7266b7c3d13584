/*
 * Acts as a base component that finds and caches the scene's manager components, so subclasses can
 * reach each other through typed properties. Initialize, which subclasses may override, does the
 * lookup, and every property stays null until it runs. OnObjectLoaded attaches a GameObject to a
 * data object. It then delays the caller's callback by one frame, using a coroutine that runs on
 * this component.
 */
using System.Collections;
using UnityEngine;
using TalteTix;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Not assigned within this class, so it stays false unless other code sets it.
    /// </summary>
    public bool Initialized;
    
    /// <summary>
    /// Each property is filled only by FindManagers. It stays null if no matching component exists
    /// in the scene when that runs.
    /// </summary>
    public ManagerApplication ManagerApplication { get; private set; }
    public ManagerUI ManagerUI { get; private set; }
    public ManagerCommands ManagerCommands { get; private set; }
    public ManagerShortcuts ManagerShortcuts { get; private set; }
    public ManagerRemote ManagerRemote { get; private set; }
    public ManagerAddressables ManagerAddressables { get; private set; }
    public ManagerProject ManagerProject { get; private set; }
    public ManagerInputs ManagerInputs { get; private set; }
    public ManagerTextures ManagerTextures { get; private set; }
    public ManagerMaterials ManagerMaterials { get; private set; }
    public ManagerMediaPlayers ManagerMediaPlayers { get; private set; }
    public ManagerObjects ManagerObjects { get; private set; }
    public ManagerObjectsGroups ManagerObjectsGroups { get; private set; }
    public ManagerObjectsMeshes ManagerObjectsMeshes { get; private set; }
    public ManagerObjectsLightFixtures ManagerObjectsLightFixtures { get; private set; }
    public ManagerObjectsVirtualCameras ManagerObjectsVirtualCameras { get; private set; }
    public ManagerObjectsTargets ManagerObjectsTargets { get; private set; }
    public ManagerObjectsDolly ManagerObjectsDolly { get; private set; }
    public ManagerMixers ManagerMixers { get; private set; }
    public ManagerOutputs ManagerOutputs { get; private set; }
    public ManagerRenderSettings ManagerRenderSettings { get; private set; }
    public ManagerAnimations ManagerAnimations { get; private set; }
    public ManagerControlPanel ManagerControlPanel { get; private set; }
    public ManagerLinks ManagerLinks { get; private set; }
    public ManagerArtNet ManagerArtNet { get; private set; }
    public ManagerMidi ManagerMidi { get; private set; }
    public ManagerTrackings ManagerTrackings { get; private set; }
    

    
    /// <summary>
    /// An override that skips this base call leaves every cached manager reference null.
    /// </summary>
    public virtual void Initialize()
    {
        FindManagers();
    }

    /// <summary>
    /// Find/cache managers
    /// </summary>
    public void FindManagers()
    {
        // FindAnyObjectByType returns one active instance of the type, with no promise of which
        // one when several exist, and null when none exists. Every call searches the scene, so
        // each run of this method scans once per property.
        ManagerApplication = FindAnyObjectByType<ManagerApplication>();
        ManagerUI = FindAnyObjectByType<ManagerUI>();
        ManagerCommands = FindAnyObjectByType<ManagerCommands>();
        ManagerShortcuts = FindAnyObjectByType<ManagerShortcuts>();
        ManagerRemote = FindAnyObjectByType<ManagerRemote>();
        ManagerAddressables = FindAnyObjectByType<ManagerAddressables>();
        ManagerProject = FindAnyObjectByType<ManagerProject>();
        ManagerInputs = FindAnyObjectByType<ManagerInputs>();
        ManagerTextures = FindAnyObjectByType<ManagerTextures>();
        ManagerMaterials = FindAnyObjectByType<ManagerMaterials>();
        ManagerMediaPlayers = FindAnyObjectByType<ManagerMediaPlayers>();
        ManagerObjects = FindAnyObjectByType<ManagerObjects>();
        ManagerObjectsGroups = FindAnyObjectByType<ManagerObjectsGroups>();
        ManagerObjectsMeshes = FindAnyObjectByType<ManagerObjectsMeshes>();
        ManagerObjectsLightFixtures = FindAnyObjectByType<ManagerObjectsLightFixtures>();
        ManagerObjectsVirtualCameras = FindAnyObjectByType<ManagerObjectsVirtualCameras>();
        ManagerObjectsTargets = FindAnyObjectByType<ManagerObjectsTargets>();
        ManagerObjectsDolly = FindAnyObjectByType<ManagerObjectsDolly>();
        ManagerMixers = FindAnyObjectByType<ManagerMixers>();
        ManagerOutputs = FindAnyObjectByType<ManagerOutputs>();
        ManagerRenderSettings = FindAnyObjectByType<ManagerRenderSettings>();
        ManagerAnimations = FindAnyObjectByType<ManagerAnimations>();
        ManagerControlPanel = FindAnyObjectByType<ManagerControlPanel>();
        ManagerLinks = FindAnyObjectByType<ManagerLinks>();
        ManagerArtNet = FindAnyObjectByType<ManagerArtNet>();
        ManagerMidi = FindAnyObjectByType<ManagerMidi>();
        ManagerTrackings = FindAnyObjectByType<ManagerTrackings>();
    }

    /// <summary>
    /// Gives a loaded object its GameObject, then calls back one frame later, as every load does.
    /// </summary>
    protected void OnObjectLoaded(DataObject dataObject, GameObject gameObject, ManagerObjects.ObjectLoaded objectLoadedCallBack)
    {
        dataObject.SetGameObject(gameObject);
        // The coroutine belongs to this MonoBehaviour. If this manager is destroyed or its
        // GameObject is deactivated before the next frame, the coroutine stops and the callback
        // never fires.
        StartCoroutine(CallBack());

        // The local iterator captures dataObject and the callback, so each load keeps its own
        // pending call.
        IEnumerator CallBack()
        {
            // Yielding null waits one frame. The callback therefore runs only after the rest of
            // the current frame's code, including code that follows this method's return.
            yield return null;
            objectLoadedCallBack(dataObject);
        }
    }
}
