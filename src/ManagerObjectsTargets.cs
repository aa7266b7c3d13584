using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Manages the targets of the virtual cameras
/// </summary>
public class ManagerObjectsTargets : Manager
{
	// List of all virtual cameras targets created in the engine
	public List<TalteTix.DataObjectTarget> Targets { get; set; }
	List<ObjectsTarget> objectsTargets { get; set; }

	/// <summary>
	/// Counts outstanding loads for WaitAllTargetsLoaded; each load callback decrements it, so the
	/// coroutine resumes only when it reaches zero.
	/// </summary>
	int targetsToLoad;



	/// <summary>
	/// Initializes the instance
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		Targets = new List<TalteTix.DataObjectTarget>();
		objectsTargets = new List<ObjectsTarget>();

		Initialized = true;
	}



	/// <summary>
	/// Adds a target object
	/// </summary>
	public TalteTix.DataObject AddTarget()
	{
		TalteTix.DataObjectTarget dataObjectTarget = new TalteTix.DataObjectTarget();
		dataObjectTarget.Initialize();
		dataObjectTarget.GetSettingName().Value = "Camera target";

		Targets.Add(dataObjectTarget);
		ManagerObjects.OnObjectListModified(dataObjectTarget, null);

		return dataObjectTarget;
	}



	/// <summary>
	/// Instantiate and loads all targets present in data with a callback function
	/// </summary>
	/// <param name="objectsLoadedCallBack"></param>
	public void LoadTargets(ManagerObjects.ObjectsLoaded objectsLoadedCallBack)
	{
		// Load all the targets
		List<TalteTix.DataObjectTarget> dataObjectsToLoad = Targets.FindAll(dataItem => !dataItem.Loaded);

		List<string> targetNames = new List<string>();
		foreach (TalteTix.DataObject dataObjectToLoad in dataObjectsToLoad)
		{
			targetNames.Add(dataObjectToLoad.GetSettingName().Value);
		}
		ManagerUI.ProgressionBox.SetSubSteps("Targets", targetNames);

		// Set before any load starts so no callback can decrement it below the real number of
		// pending targets. With nothing to load it is zero and the callback fires on the first
		// coroutine check.
		targetsToLoad = dataObjectsToLoad.Count;

		foreach (TalteTix.DataObjectTarget target in dataObjectsToLoad)
		{
			ManagerUI.ProgressionBox.SetCurrentProgressionStep("Targets", target.GetSettingName().Value);

			// The callback runs synchronously inside ObjectsTarget.LoadTarget, so the counter is
			// already decremented before the next iteration; the coroutine still waits a frame
			// before checking it.
			LoadTarget(target, targetLoaded => { targetsToLoad--; targetLoaded.Loaded = true; });

			ManagerUI.ProgressionBox.SetSubStepPercentageCompleted("Targets", target.GetSettingName().Value, 1f);
		}

		StartCoroutine(WaitAllTargetsLoaded(objectsLoadedCallBack));
	}


	/// <summary>
	/// Instantiate and load a target object with a callback function
	/// </summary>
	/// <param name="target"></param>
	/// <param name="objectLoadedCallBack"></param>
	public void LoadTarget(TalteTix.DataObjectTarget target, ManagerObjects.ObjectLoaded objectLoadedCallBack)
	{
		ObjectsTarget objectsTarget = new ObjectsTarget(this, target);

		objectsTarget.LoadTarget(
		targetLoaded =>
		{
			// The object joins the list only after loading, so Update never moves a target whose
			// game object was not built yet.
			objectsTargets.Add(objectsTarget);
			objectLoadedCallBack(targetLoaded);
		});
	}



	// Wait for all target objects to be loaded before calling the callback function
	IEnumerator WaitAllTargetsLoaded(ManagerObjects.ObjectsLoaded objectsLoadedCallBack)
	{
		// Waits for every pending load, so objectsLoadedCallBack is never called while some target
		// still lacks its game object.
		yield return new WaitUntil(() => targetsToLoad == 0);

		objectsLoadedCallBack();
	}



	/// <summary>
	/// Unloads all targets from the loaded objects
	/// </summary>
	public void UnloadTargets()
	{
		foreach (TalteTix.DataObjectTarget target in Targets)
		{
			UnloadTarget(target.Id);
		}
	}



	// Unloads a target object from the loaded objects
	void UnloadTarget(Guid targetId)
	{
		ObjectsTarget objectsTarget = objectsTargets.Find(objectsTarget => objectsTarget.DataObjectTargetId == targetId);

		if (objectsTarget != null)
		{
			objectsTarget.Close();
			objectsTargets.Remove(objectsTarget);

			// Unloading keeps the data entry and only clears its Loaded flag, so LoadTargets picks
			// it up again later.
			GetDataTarget(targetId).Loaded = false;
		}
	}



	/// <summary>
	/// Deletes all targets from the loaded data
	/// </summary>
	public void DeleteTargets()
	{
		// Iterates backwards because DeleteTarget removes entries from Targets during the loop.
		for (int i = Targets.Count - 1; i >= 0; i--)
		{
			DeleteTarget(Targets[i].Id);
		}

		Targets.Clear();
	}



	/// <summary>
	/// Deletes a target from the loaded data
	/// </summary>
	/// <param name="targetId"></param>
	public void DeleteTarget(Guid targetId)
	{
		// Unloads first so the game object and listeners are released while the data entry can
		// still be found by id.
		UnloadTarget(targetId);

		TalteTix.DataObjectTarget target = Targets.Find(target => target.Id == targetId);
		if (target != null)
		{
			Targets.Remove(target);
		}
	}



	/// <summary>
	/// Gets the target data object with its id parameter
	/// </summary>
	/// <param name="targetId"></param>
	/// <returns></returns>
	public TalteTix.DataObjectTarget GetDataTarget(Guid targetId)
	{
		return Targets.Find(dataTarget => dataTarget.Id == targetId);
	}



	// Update is called once per frame
	// Update the targets position
	void Update()
	{
		if (Initialized)
		{
			foreach (ObjectsTarget objectsTarget in objectsTargets)
			{
				objectsTarget.UpdateTargetTransform();
			}
		}
	}



	/// <summary>
	/// The functions of a loaded target object in the engine
	/// </summary>
	class ObjectsTarget
	{

		public Guid DataObjectTargetId;

		ManagerObjectsTargets managerObjectsTargets;

		TalteTix.DataObjectTarget dataObjectTarget;
		TalteTix.DataObjectVirtualCamera dataObjectVirtualCamera;

		bool dragging = false;



		/// <summary>
		/// ObjectsTarget constructor
		/// </summary>
		/// <param name="dataObjectTarget"></param>
		public ObjectsTarget(ManagerObjectsTargets managerObjectsTargets, TalteTix.DataObjectTarget dataObjectTarget)
		{
			this.managerObjectsTargets = managerObjectsTargets;

			this.dataObjectTarget = dataObjectTarget;
			DataObjectTargetId = dataObjectTarget.Id;

			dataObjectVirtualCamera = managerObjectsTargets.ManagerObjectsVirtualCameras.GetDataVirtualCameraOfTarget(dataObjectTarget.Id);
		}



		/// <summary>
		/// Instantiate a target object with a callback function
		/// </summary>
		/// <param name="objectLoadedCallBack"></param>
		public void LoadTarget(ManagerObjects.ObjectLoaded objectLoadedCallBack)
		{
			UpdateTargetName();

			UpdateTargetType();

			UpdateGameObject();

			UpdateTargetTransform();

			AddAllListeners();

			dataObjectTarget.Loaded = true;
			objectLoadedCallBack(dataObjectTarget);
		}



		/// <summary>
		/// Names the target data after its camera, e.g. a camera named "Cam 1" gives "Cam 1 -
		/// Target".
		/// </summary>
		void UpdateTargetName()
		{
			TalteTix.DataObjectTarget targetOfVirtualCamera = managerObjectsTargets.ManagerObjects.GetDataObject(dataObjectVirtualCamera.DataObjectTargetId) as TalteTix.DataObjectTarget;

			targetOfVirtualCamera.GetSettingName().Value = dataObjectVirtualCamera.GetSettingName().Value + " - Target";
		}



		// Update the target type depending on whether the virtual camera is locked to its target
		void UpdateTargetType()
		{
			// A camera locked to its target aims at a free Direction point; otherwise the point
			// sits on the focus distance.
			if (dataObjectVirtualCamera.GetLockedToTarget())
			{
				// We need to set the camera target position with the actual gameobject position before changing the target type
				if (dataObjectTarget.Loaded)
				{
					// The Direction prefab replaces the Focus object, so the position the point
					// currently has is stored first; on the first load there is no game object
					// yet, hence the Loaded check.
					dataObjectTarget.SetPropertyPosition(dataObjectTarget.GameObject.transform.position);
				}
				
				dataObjectTarget.TargetType = TalteTix.DataObjectTarget.TargetTypes.Direction;
			}
			else
			{
				dataObjectTarget.TargetType = TalteTix.DataObjectTarget.TargetTypes.Focus;
			}
		}



		// Update the gameobject
		void UpdateGameObject()
		{
			// A type change rebuilds the object, so the old one is destroyed to leave only one per
			// target.
			if (dataObjectTarget.GameObject != null)
			{
				UnityEngine.Object.Destroy(dataObjectTarget.GameObject);
			}

			// The prefab path comes from the type name, so each TargetTypes value needs a matching
			// prefab under Resources/Objects.
			dataObjectTarget.GameObject = UnityEngine.Object.Instantiate(Resources.Load("Objects/Target" + dataObjectTarget.TargetType.ToString()), managerObjectsTargets.transform) as GameObject;
			dataObjectTarget.GameObject.name = dataObjectTarget.GetSettingName().Value;

			dataObjectTarget.UpdateGameObjectLayer();

			dataObjectTarget.SelectableObject = dataObjectTarget.GameObject.GetComponent<SelectableObject>();
			dataObjectTarget.SelectableObject.Initialise(dataObjectTarget.Id);

			dataObjectTarget.GameObject.SetActive(dataObjectTarget.GetEnable());

			// Update the gameobject transform, avoid command
			dataObjectTarget.SetObjectPropertyTransform(null);

			switch (dataObjectTarget.TargetType)
			{
				case TalteTix.DataObjectTarget.TargetTypes.Direction:
					// A Direction point is unparented so it stays put when the camera moves, and
					// both axes are freed for dragging.
					managerObjectsTargets.ManagerObjects.SetParent(dataObjectTarget.Id, Guid.Empty);
					dataObjectTarget.XAxisLocked = false;
					dataObjectTarget.YAxisLocked = false;
					break;
				case TalteTix.DataObjectTarget.TargetTypes.Focus:
					// A Focus point is parented to its camera and placed along the camera's
					// forward axis at CameraFocus; a focus of 2 puts it 2 units in front of the
					// camera.
					managerObjectsTargets.ManagerObjects.SetParent(dataObjectTarget.Id, dataObjectVirtualCamera.Id);

					dataObjectTarget.GameObject.transform.position = dataObjectVirtualCamera.GameObject.transform.position + dataObjectVirtualCamera.GameObject.transform.forward * dataObjectVirtualCamera.CameraFocus;
					dataObjectTarget.GameObject.transform.localRotation = Quaternion.identity;
					// Update the gameobject transform, avoid command
					dataObjectTarget.SetObjectPropertyTransform(null);

					// Locking X and Y leaves the point free only along the remaining axis, so
					// dragging changes just the distance.
					dataObjectTarget.XAxisLocked = true;
					dataObjectTarget.YAxisLocked = true;
					break;
			}
		}



		/// <summary>
		/// Updates the position of the target object in the scene correctly depending on the type and virtual camera position
		/// </summary>
		public void UpdateTargetTransform()
		{
			// Wait until both virtual camera and target are loaded and not dragging 
			if (!dataObjectVirtualCamera.Loaded || !dataObjectTarget.Loaded || dragging)
			{
				return;
			}
			
			if (dataObjectTarget.TargetType == TalteTix.DataObjectTarget.TargetTypes.Focus && dataObjectTarget.GameObject != null)	
			{
				// Recomputed every frame so the point keeps up with camera moves and focus changes
				// made elsewhere.
				dataObjectTarget.GameObject.transform.position = dataObjectVirtualCamera.GameObject.transform.position + dataObjectVirtualCamera.GameObject.transform.forward * dataObjectVirtualCamera.CameraFocus;
				dataObjectTarget.GameObject.transform.localRotation = Quaternion.identity;
			}
		}



		// Events listeners added
		void AddAllListeners()
		{
			dataObjectVirtualCamera.GetSettingLockedToTarget().ValueChanged += OnVirtualCameraLockedToTargetValueChanged;
			dataObjectTarget.TargetTypeChanged += OnTargetTypeChanged;
			dataObjectTarget.SelectableObject.EndDrag += OnSelectableEndDrag;
			dataObjectTarget.SelectableObject.Dragging += OnSelectableDragging;
		}



		// Events listeners removed
		void RemoveAllListeners()
		{
			// Null checks let Close run on a target whose load stopped before its selectable
			// object was set.
			if (dataObjectTarget != null)
			{
				dataObjectTarget.TargetTypeChanged -= OnTargetTypeChanged;

				if (dataObjectTarget.SelectableObject != null)
				{
					dataObjectTarget.SelectableObject.Dragging -= OnSelectableDragging;
					dataObjectTarget.SelectableObject.EndDrag -= OnSelectableEndDrag;
				}
			}
			

			dataObjectVirtualCamera.GetSettingLockedToTarget().ValueChanged -= OnVirtualCameraLockedToTargetValueChanged;
		}



		// Events listeners

		void OnTargetTypeChanged(object obj, EventArgs args)
		{
			// The drag listeners move from the replaced selectable object to the new one.
			dataObjectTarget.SelectableObject.Dragging -= OnSelectableDragging;
			dataObjectTarget.SelectableObject.EndDrag -= OnSelectableEndDrag;
			UpdateGameObject();
			dataObjectTarget.SelectableObject.EndDrag += OnSelectableEndDrag;
			dataObjectTarget.SelectableObject.Dragging += OnSelectableDragging;
		}

		void OnVirtualCameraLockedToTargetValueChanged(object obj, EventArgs args)
		{
			UpdateTargetType();
		}

		void OnSelectableDragging(object obj, EventArgs args)
		{
			dragging = true;

			if (dataObjectTarget.TargetType == TalteTix.DataObjectTarget.TargetTypes.Focus)
			{
				// Focus becomes the straight distance from the camera to the point, applied live
				// during the drag without creating a command.
				float focusDistance = Vector3.Distance(dataObjectTarget.GameObject.transform.position, dataObjectVirtualCamera.GameObject.transform.position);
				dataObjectVirtualCamera.CameraFocus = focusDistance;
			}
		}

		void OnSelectableEndDrag(object obj, EventArgs args)
		{
			dragging = false;

			if (dataObjectTarget.TargetType == TalteTix.DataObjectTarget.TargetTypes.Focus)
			{
				// One command is recorded only at drag end, so a single undo restores the focus
				// from before the whole drag rather than each frame of it.
				TalteTix.DataParameterFloat dataParameterFloat = new TalteTix.DataParameterFloat("focusDistance", dataObjectVirtualCamera.CameraFocus);

				managerObjectsTargets.ManagerCommands.AddCommand(new ManagerCommands.SetObjectProperty(dataObjectVirtualCamera.Id, dataParameterFloat));
			}
		}



		/// <summary>
		/// Close all objects 
		/// </summary>
		public void Close()
		{
			// Cleared first so UpdateTargetTransform skips this target while it is being torn
			// down.
			dataObjectTarget.Loaded = false;

			RemoveAllListeners();

			dataObjectTarget.SelectableObject = null;

			if (dataObjectTarget.GameObject != null)
			{
				UnityEngine.Object.Destroy(dataObjectTarget.GameObject);
			}
		}
	}
}
