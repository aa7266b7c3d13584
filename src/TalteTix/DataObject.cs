using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalteTix
{
    /// <summary>
    /// A scene object's data: its settings (name, parent, enable), its local transform properties,
    /// the layer mask of the mixers that show it and the animations playing it, with the GameObject
    /// that stands for it once loaded.
    /// </summary>
    public class DataObject : DataItem
    {
        public List<DataParameter> Settings { get; set; }
        public List<DataParameter> Properties { get; set; }
        public DataParameterInt LayerMask { get; set; }
        public List<Guid> AnimationIds { get; set; }

        bool loaded;

        /// <summary>
        /// False again once the GameObject is destroyed, so a deleted object can be loaded anew.
        /// </summary>
        public bool Loaded { get => loaded && GameObject != null; set => loaded = value; }
        public bool Deleted { get; set; }
        public bool Imported { get; set; }
        public GameObject GameObject { get; set; }
        public SelectableObject SelectableObject { get; set; }

        public bool IsMovable { get; set; } = true;
        public bool IsOrientable { get; set; } = true;
        public bool IsScalable { get; set; } = true;
        public bool XAxisLocked { get; set; }
        public bool YAxisLocked { get; set; }

        public virtual void Initialize()
        {
            Settings = new List<DataParameter>
            {
                new DataParameterString("Name", "name", "", true),
                new DataParameterGuid("Parent", "parentId", Guid.Empty, false),
                new DataParameterBoolean("Enable", "enable", true, true),
            };
            Properties = new List<DataParameter>
            {
                new DataParameterVector3("Position", "position", Vector3.zero, true),
                new DataParameterVector3("Rotation", "rotation", Vector3.zero, true),
                new DataParameterVector3("Scale", "scale", Vector3.one, true),
            };
            LayerMask = new DataParameterInt("Layer mask", "layerMask", 1, false);
            AnimationIds = new List<Guid>();
        }

        public DataParameterString GetSettingName() => Settings.Find(setting => setting.Name == "name") as DataParameterString;

        public string GetName() => GetSettingName().Value;

        public DataParameterGuid GetSettingParentId() => Settings.Find(setting => setting.Name == "parentId") as DataParameterGuid;

        public bool GetEnable() => (Settings.Find(setting => setting.Name == "enable") as DataParameterBoolean).Value;

        public DataParameter GetProperty(string name) => Properties.Find(property => property.Name == name);

        public Vector3 GetPosition() => (GetProperty("position") as DataParameterVector3).Value;

        /// <summary>
        /// The GameObject takes the name, selection, stored local transform, layer and enable flag
        /// of this object, which counts as loaded from then on.
        /// </summary>
        public void SetGameObject(GameObject gameObject)
        {
            GameObject = gameObject;
            gameObject.name = GetName();
            SelectableObject = gameObject.AddComponent<SelectableObject>();
            SelectableObject.Initialise(Id);
            SetObjectPropertyTransform(null);
            UpdateGameObjectLayer();
            gameObject.SetActive(GetEnable());
            Loaded = true;
        }

        /// <summary>
        /// Applies the stored local transform to the GameObject; no command is recorded, callers
        /// pass null.
        /// </summary>
        public void SetObjectPropertyTransform(ManagerCommands managerCommands)
        {
            if (GameObject == null)
                return;

            GameObject.transform.localPosition = GetPosition();
            GameObject.transform.localRotation = Quaternion.Euler((GetProperty("rotation") as DataParameterVector3).Value);
            GameObject.transform.localScale = (GetProperty("scale") as DataParameterVector3).Value;
        }

        public void SetPropertyPosition(Vector3 position) => SetProperty("position", position);

        public void SetPropertyRotation(Vector3 rotation) => SetProperty("rotation", rotation);

        public void SetPropertyScale(Vector3 scale) => SetProperty("scale", scale);

        void SetProperty(string name, Vector3 value)
        {
            (GetProperty(name) as DataParameterVector3).Value = value;
            SetObjectPropertyTransform(null);
        }

        /// <summary>
        /// Stores the GameObject's local transform, e.g. after it moved with its parent.
        /// </summary>
        public void SetPropertyTransformFromObject()
        {
            if (GameObject == null)
                return;

            (GetProperty("position") as DataParameterVector3).Value = GameObject.transform.localPosition;
            (GetProperty("rotation") as DataParameterVector3).Value = GameObject.transform.localRotation.eulerAngles;
            (GetProperty("scale") as DataParameterVector3).Value = GameObject.transform.localScale;
        }

        /// <summary>
        /// The GameObject and its children go on the layer of the mask's highest bit: mask 0b1001
        /// gives layer 3, masks 0 and 1 the default layer 0.
        /// </summary>
        public void UpdateGameObjectLayer()
        {
            if (GameObject == null)
                return;

            int layer = 0;
            for (uint mask = (uint)LayerMask.Value >> 1; mask != 0; mask >>= 1)
                layer++;

            SetLayer(GameObject.transform);

            void SetLayer(Transform transform)
            {
                transform.gameObject.layer = layer;
                for (int i = 0; i < transform.childCount; i++)
                    SetLayer(transform.GetChild(i));
            }
        }

        public void RemoveAnimation(Guid animationId)
        {
            AnimationIds.Remove(animationId);
        }

        /// <summary>
        /// The copy has its own settings, properties, mask and animation ids, and is not loaded.
        /// </summary>
        public override DataItem Clone()
        {
            DataObject clone = base.Clone() as DataObject;
            clone.Settings = Settings.ConvertAll(setting => setting.Clone());
            clone.Properties = Properties.ConvertAll(property => property.Clone());
            clone.LayerMask = LayerMask.Clone() as DataParameterInt;
            clone.AnimationIds = new List<Guid>(AnimationIds);
            clone.GameObject = null;
            clone.SelectableObject = null;
            clone.Loaded = false;
            return clone;
        }
    }
}
