/*
 * Keeps loaded addressables in a list that Initialize creates, so Initialize must run before any
 * other call. Items are looked up by id. Loading instantiates the Resources asset at the item's
 * address, and deleting removes the item and destroys its GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalteTix;

/// <summary>
/// Loads the assets that groups hold by their address.
/// </summary>
public class ManagerAddressables : Manager
{
    public List<DataAddressable> Addressables { get; set; }

    public override void Initialize()
    {
        base.Initialize();

        Addressables = new List<DataAddressable>();

        Initialized = true;
    }

    public DataAddressable GetDataAddressable(Guid dataAddressableId)
    {
        return Addressables.Find(dataAddressable => dataAddressable.Id == dataAddressableId);
    }

    public void DeleteAddressable(Guid dataAddressableId)
    {
        DataAddressable dataAddressable = GetDataAddressable(dataAddressableId);
        Addressables.Remove(dataAddressable);
        Destroy(dataAddressable.GameObject);
    }

    public IEnumerator LoadAddressable(DataAddressable dataAddressable)
    {
        // All the work happens before the first yield, so the coroutine ends on its first step.
        dataAddressable.GameObject = Instantiate(Resources.Load(dataAddressable.Address)) as GameObject;
        yield break;
    }
}
