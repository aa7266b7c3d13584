/// <summary>
/// Adds nothing to Manager, so any component of it acts as the base.
/// </summary>
public class ManagerTrackings : Manager
{
}
