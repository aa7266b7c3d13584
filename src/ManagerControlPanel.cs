/// <summary>
/// Declares nothing of its own, so everything it does comes from Manager.
/// </summary>
public class ManagerControlPanel : Manager
{
}
