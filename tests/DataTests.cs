/*
 * Checks data objects without a scene. Both screen-space material types must list their shader
 * property keys in order and report a shader name and asset path. An imported mesh must end its
 * settings with a true castShadows flag and clone into a copy that shares no parameter with it.
 */
using System.Linq;
using TalteTix;
using Xunit;

public class DataTests
{
    [Fact]
    public void ScreenSpaceMaterialsListTheirShaderProperties()
    {
        DataMateriaScreenSpace lit = new DataMateriaScreenSpace();
        lit.Initialize();
        Assert.Equal(new[] { "_Main_texture", "_Main_Color", "_Saturation", "_Metallic", "_Smoothness", "_Self_Emissive_Texture", "_Self_Emissive_color", "_Self_Emissive_intensity" }, lit.Properties.Select(property => property.Name));
        // Each tuple is one float parameter's (Min, Max, Value), taken in Properties order.
        Assert.Equal(new[] { (0f, 2f, 0.5f), (0f, 1f, 0f), (0f, 1f, 0.5f), (0f, 5000f, 1f) }, lit.Properties.OfType<DataParameterFloat>().Select(property => (property.Min, property.Max, property.Value)));
        Assert.Equal(("Screenspace", "FX/Screenspace"), (lit.GetShaderName(), lit.GetAssetPath()));

        DataMaterialUnlitScreenSpace unlit = new DataMaterialUnlitScreenSpace();
        unlit.Initialize();
        Assert.Equal(new[] { "_UnlitColorMap", "_Main_Color" }, unlit.Properties.Select(property => property.Name));
        Assert.Equal(("Unlit Screenspace", "FX/Unlit Screenspace"), (unlit.GetShaderName(), unlit.GetAssetPath()));
    }

    [Fact]
    public void ImportedMeshCastsShadowsAndClonesItsOwnData()
    {
        DataObjectMeshImported mesh = new DataObjectMeshImported("models/chair.obj");
        mesh.Initialize();
        mesh.GetSettingName().Value = "chair";
        Assert.True((mesh.Settings.Last() as DataParameterBoolean).Value);
        Assert.Equal("castShadows", mesh.Settings.Last().Name);

        DataObjectMeshImported clone = Assert.IsType<DataObjectMeshImported>(mesh.Clone());
        Assert.NotEqual(mesh.Id, clone.Id);
        Assert.Equal("models/chair.obj", clone.FileName);
        Assert.Equal(mesh.Settings.Select(setting => setting.ObjectValue), clone.Settings.Select(setting => setting.ObjectValue));
        // DataParameter does not override Equals, so this checks identity: no setting or property
        // object of the clone is also one of the source's.
        Assert.All(clone.Settings.Concat(clone.Properties), parameter => Assert.DoesNotContain(parameter, mesh.Settings.Concat(mesh.Properties)));

        clone.SetPropertyPosition(UnityEngine.Vector3.one);
        // Moving the clone leaves the source at the origin.
        Assert.Equal(UnityEngine.Vector3.zero, mesh.GetPosition());
    }
}
