/// <summary>
/// Adds no members to Manager, so it keeps the base initialization unchanged.
/// </summary>
public class ManagerArtNet : Manager
{
}
