/*
 * A DataObjectLight subtype that adds nothing; AddLightFixture can create it from its type.
 */
namespace TalteTix
{
    public class DataObjectLightSystem : DataObjectLight
    {
    }
}
