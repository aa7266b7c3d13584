using System;

namespace TalteTix
{
    /// <summary>
    /// A part of an imported mesh: its GameObject comes from the import, found under the mesh by
    /// GameObjectPath, so deleting it only hides it.
    /// </summary>
    public class DataObjectMeshImportedSubObject : DataObjectMesh
    {
        public Guid ImportedMeshId { get; set; }
        public string GameObjectPath { get; set; }

        public DataObjectMeshImportedSubObject() { Imported = true; }
    }
}
