/*
 * Describes an unlit screen-space material with only a main texture and a main color parameter,
 * both added after the base setup. The overrides return the static shader name and asset path.
 */
using System;
using UnityEngine;
using TalteTix;

public class DataMaterialUnlitScreenSpace : DataMaterial
{
    public static string ShaderName = "Unlit Screenspace";
    public static string AssetPath = "FX/Unlit Screenspace";

    public DataMaterialUnlitScreenSpace()
    {
    }

    public override void Initialize()
    {
        base.Initialize();
        
        Properties.Add(new DataParameterMap("Main texture", "_UnlitColorMap", Guid.Empty, true));

        Properties.Add(new DataParameterColor("Main Color", "_Main_Color", Color.white, true));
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
