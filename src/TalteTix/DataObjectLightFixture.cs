using System;

namespace TalteTix
{
    public class DataObjectLightFixture : DataObjectLight
    {
        /// <summary>
        /// The LightFixture component type that the fixture's GameObject gets.
        /// </summary>
        public Type LightFixtureType { get; set; } = typeof(LightFixture);
    }
}
