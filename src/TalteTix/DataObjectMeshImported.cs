/*
 * Extends the mesh data object with a source file name and a shadow-casting setting, and copies
 * the file name onto clones.
 */
namespace TalteTix
{
    public class DataObjectMeshImported : DataObjectMesh
    {
        public string FileName { get; set; }

        public DataObjectMeshImported() { }
        public DataObjectMeshImported(string fileName) { FileName = fileName; }
        public override void Initialize()
        {
            base.Initialize();
            // Runs after base.Initialize, so this setting is appended after the base settings.
            Settings.Add(new DataParameterBoolean("Cast shadows", "castShadows", true, true));
        }

        public override DataItem Clone()
        {
            DataObjectMeshImported clone = base.Clone() as DataObjectMeshImported;
            // FileName is set here so the clone refers to the same file.
            clone.FileName = FileName;
            return clone;
        }
    }
}
