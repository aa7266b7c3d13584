using System;
using System.Collections.Generic;
using TalteTix;

/// <summary>
/// Holds the output mixers, each showing the objects of its layers.
/// </summary>
public class ManagerMixers : Manager
{
    public List<DataMixer> Mixers { get; set; }

    public override void Initialize()
    {
        base.Initialize();

        Mixers = new List<DataMixer>();

        Initialized = true;
    }

    public DataMixer GetDataMixer(Guid dataMixerId)
    {
        return Mixers.Find(dataMixer => dataMixer.Id == dataMixerId);
    }
}
