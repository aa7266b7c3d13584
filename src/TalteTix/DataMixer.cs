using UnityEngine;

namespace TalteTix
{
    /// <summary>
    /// An output mixer: it shows the objects whose layer mask shares a bit with its own.
    /// </summary>
    public class DataMixer : DataItem
    {
        public LayerMask LayerMask { get; set; }
    }
}
