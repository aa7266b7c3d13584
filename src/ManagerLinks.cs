/// <summary>
/// Inherits Manager unchanged, so Initialize and Initialized work as in the base.
/// </summary>
public class ManagerLinks : Manager
{
}
