/*
 * A primitive mesh object whose constructor fixes the primitive type to Quad.
 */
namespace TalteTix
{
    public class DataObjectMeshCameraFacingPlane : DataObjectMeshPrimitive
    {
        public DataObjectMeshCameraFacingPlane() : base(PrimitiveTypes.Quad) { }
    }
}
