using UnityEngine;

/// <summary>
/// Starts the program: initializes every manager of the scene, itself included.
/// </summary>
public class ManagerApplication : Manager
{
    void Start()
    {
        foreach (Manager manager in FindObjectsByType<Manager>(FindObjectsSortMode.None))
        {
            manager.Initialize();
            manager.Initialized = true;
        }
    }
}
