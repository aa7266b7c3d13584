/// <summary>
/// Overrides nothing, so it behaves exactly as a plain Manager.
/// </summary>
public class ManagerShortcuts : Manager
{
}
