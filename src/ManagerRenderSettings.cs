/// <summary>
/// Holds no state of its own and overrides nothing from Manager.
/// </summary>
public class ManagerRenderSettings : Manager
{
}
