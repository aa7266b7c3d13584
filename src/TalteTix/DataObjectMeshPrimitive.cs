namespace TalteTix
{
    public class DataObjectMeshPrimitive : DataObjectMesh
    {
        /// <summary>
        /// Named and ordered as the engine's primitive types.
        /// </summary>
        public enum PrimitiveTypes { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

        public PrimitiveTypes PrimitiveType { get; set; }

        public DataObjectMeshPrimitive(PrimitiveTypes primitiveType) { PrimitiveType = primitiveType; }
    }
}
