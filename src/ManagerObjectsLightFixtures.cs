using System;
using System.Collections.Generic;
using UnityEngine;
using TalteTix;

/// <summary>
/// Manages the lights: light systems and light fixtures, each fixture with its model's options.
/// </summary>
public class ManagerObjectsLightFixtures : Manager
{
    public List<DataObjectLight> LightFixtures { get; set; }

    public override void Initialize()
    {
        base.Initialize();

        LightFixtures = new List<DataObjectLight>();

        Initialized = true;
    }

    /// <summary>
    /// A DataObjectLight type gives a light of that type; a LightFixture type gives a fixture with
    /// that model's options.
    /// </summary>
    public DataObjectLight AddLightFixture(Type type)
    {
        DataObjectLight dataObjectLight;
        if (type.IsSubclassOf(typeof(DataObjectLight)))
        {
            dataObjectLight = Activator.CreateInstance(type) as DataObjectLight;
        }
        else
        {
            dataObjectLight = new DataObjectLightFixture();
            SetLightFixtureOptions(dataObjectLight as DataObjectLightFixture, type);
        }

        dataObjectLight.Initialize();
        dataObjectLight.GetSettingName().Value = "Light";

        LightFixtures.Add(dataObjectLight);
        ManagerObjects.OnObjectListModified(dataObjectLight, null);

        return dataObjectLight;
    }

    public void SetLightFixtureOptions(DataObjectLightFixture dataObjectLightFixture, Type lightFixtureType)
    {
        dataObjectLightFixture.LightFixtureType = lightFixtureType;
    }

    /// <summary>
    /// A fixture's GameObject gets the component of its LightFixture type.
    /// </summary>
    public void LoadLightFixture(DataObjectLight dataObjectLight, ManagerObjects.ObjectLoaded objectLoadedCallBack)
    {
        GameObject gameObject = new GameObject();
        if (dataObjectLight is DataObjectLightFixture dataObjectLightFixture)
            gameObject.AddComponent(dataObjectLightFixture.LightFixtureType);

        OnObjectLoaded(dataObjectLight, gameObject, objectLoadedCallBack);
    }
}
