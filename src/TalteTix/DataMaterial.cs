using System.Collections.Generic;

namespace TalteTix
{
    /// <summary>
    /// A material: the editable properties of its shader, each named after a shader property.
    /// </summary>
    public abstract class DataMaterial : DataItem
    {
        public List<DataParameter> Properties { get; set; }

        public virtual void Initialize()
        {
            Properties = new List<DataParameter>();
        }

        public abstract string GetShaderName();

        public abstract string GetAssetPath();
    }
}
