using System;
using System.IO;
using System.Linq;
using TalteTix;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new scene, loaded as the example does, after its first frame.
/// </summary>
public abstract class SceneTest
{
    protected readonly GameObject Scene = Program.LoadScene();

    protected SceneTest()
    {
        EngineLoop.RunFrame();
    }

    protected T Get<T>() where T : Manager => Scene.GetComponent<T>();

    protected ManagerObjects Objects => Get<ManagerObjects>();

    /// <summary>
    /// Loads the object as the panels do and runs the frames its load takes.
    /// </summary>
    protected DataObject Load(DataObject dataObject)
    {
        DataObject loaded = null;
        Objects.LoadObject(dataObject, objectLoaded => loaded = objectLoaded);
        EngineLoop.RunFrame();
        EngineLoop.RunFrame();
        return loaded;
    }

    protected DataObject AddLoaded(Type type) => Load(Objects.AddDataObject(type));

    protected DataObject AddLoadedCube() => Load(Objects.AddDataObject(DataObjectMeshPrimitive.PrimitiveTypes.Cube));

    /// <summary>
    /// What the program logs while the action runs.
    /// </summary>
    protected static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");
}

public class StartTests : SceneTest
{
    [Fact]
    public void TheFirstFrameInitializesEveryManagerAndCachesThemAll()
    {
        Manager[] managers = Scene.GetComponents<Manager>();
        Assert.Equal(27, managers.Length);
        Assert.All(managers, manager => Assert.True(manager.Initialized, manager.GetType().Name));

        var cached = typeof(Manager).GetProperties().Where(property => property.PropertyType.IsSubclassOf(typeof(Manager)));
        Assert.All(managers, manager => Assert.All(cached, property => Assert.NotNull(property.GetValue(manager))));
    }
}
