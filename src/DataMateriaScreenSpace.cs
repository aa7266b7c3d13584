/*
 * Describes a lit screen-space material. Initialize first runs the base setup and then adds eight
 * editable parameters. Each parameter ties a display label to a shader property name and carries a
 * default value. The two overrides return the shader name and asset path held in static fields.
 */
using System;
using UnityEngine;
using TalteTix;

public class DataMateriaScreenSpace : DataMaterial
{
    /// <summary>
    /// This field is static and can be reassigned, so GetShaderName returns whatever it holds at
    /// call time, and that value is shared by every instance.
    /// </summary>
    public static string ShaderName = "Screenspace";
    public static string AssetPath = "FX/Screenspace";

    public DataMateriaScreenSpace()
    {
    }
    
    public override void Initialize()
    {
        // The base setup runs first, so these entries come after anything the base class adds to
        // Properties.
        base.Initialize();
        
        Properties.Add(new DataParameterMap("Main texture", "_Main_texture", Guid.Empty, true));
        Properties.Add(new DataParameterColor("Main color", "_Main_Color", Color.white, true));
        Properties.Add(new DataParameterFloat("Saturation", "_Saturation", 0, 2, 0.5f, true, true));
        Properties.Add(new DataParameterFloat("Metallic", "_Metallic", 0, 1, 0, true, true));
        Properties.Add(new DataParameterFloat("Smoothness", "_Smoothness", 0, 1, 0.5f, true, true));
        Properties.Add(new DataParameterMap("Self emissive texturee", "_Self_Emissive_Texture", Guid.Empty, true));
        Properties.Add(new DataParameterColor("Self emissive color", "_Self_Emissive_color", Color.white, true));
        Properties.Add(new DataParameterFloat("Self emissive intensity", "_Self_Emissive_intensity", 0, 5000, 1, true, true));
    }

    public override string GetShaderName()
    {
        return ShaderName;
    }

    public override string GetAssetPath()
    {
        return AssetPath;
    }
}
