/*
 * Data for a virtual camera: the id of its target object, a 'lockedToTarget' setting read through
 * GetLockedToTarget, and a 'focusDistance' property from 0 to 1000, default 5, whose ValueChanged
 * handler copies each new value into CameraFocus. Initialize must run before the getters, since
 * both parameters are created there.
 */
using System;

namespace TalteTix
{
    public class DataObjectVirtualCamera : DataObject
    {
        public Guid DataObjectTargetId { get; set; }

        /// <summary>
        /// The live focus distance: follows the "focusDistance" property, and is set alone while
        /// the target is dragged.
        /// </summary>
        public float CameraFocus { get; set; }

        public override void Initialize()
        {
            base.Initialize();
            Settings.Add(new DataParameterBoolean("Locked to target", "lockedToTarget", false, true));
            Properties.Add(new DataParameterFloat("Focus distance", "focusDistance", 0, 1000, 5, true, true));
            FollowFocusDistance();
        }

        public DataParameterBoolean GetSettingLockedToTarget() => Settings.Find(setting => setting.Name == "lockedToTarget") as DataParameterBoolean;

        public bool GetLockedToTarget() => GetSettingLockedToTarget().Value;

        public override DataItem Clone()
        {
            DataObjectVirtualCamera clone = base.Clone() as DataObjectVirtualCamera;
            // Hooks the copy's own focusDistance, so the clone's CameraFocus follows the clone's
            // property.
            clone.FollowFocusDistance();
            return clone;
        }

        void FollowFocusDistance()
        {
            DataParameterFloat focusDistance = GetProperty("focusDistance") as DataParameterFloat;
            focusDistance.ValueChanged += (sender, args) => CameraFocus = focusDistance.Value;
        }
    }
}
