using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: loads the scene, a GameObject holding every manager as the scene file would,
/// then runs the first frame, in which ManagerApplication starts the program, and one more frame
/// per line of input until the input ends.
/// </summary>
public static class Program
{
    public static GameObject LoadScene()
    {
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsByType<GameObject>(FindObjectsInactive.Include, FindObjectsSortMode.None))
            UnityEngine.Object.Destroy(gameObject);

        GameObject scene = new GameObject("Managers");
        foreach (Type type in typeof(Manager).Assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(Manager))))
            scene.AddComponent(type);

        return scene;
    }

    public static void Main()
    {
        GameObject scene = LoadScene();
        EngineLoop.RunFrame();
        Console.WriteLine("Started: " + string.Join(", ", scene.GetComponents<Manager>().Where(manager => manager.Initialized).Select(manager => manager.GetType().Name)));

        while (Console.ReadLine() != null)
            EngineLoop.RunFrame();
    }
}
