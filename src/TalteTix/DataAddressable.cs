using System.Collections.Generic;
using UnityEngine;

namespace TalteTix
{
    /// <summary>
    /// An asset loaded by its address, with the interface objects it holds.
    /// </summary>
    public class DataAddressable : DataItem
    {
        public string Address { get; set; }
        public List<DataObjectAddressableUI> AddressableUIs { get; set; } = new();
        public GameObject GameObject { get; set; }
    }
}
