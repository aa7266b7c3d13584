/// <summary>
/// A Manager with no state of its own, whose Initialize is the base one.
/// </summary>
public class ManagerMaterials : Manager
{
}
