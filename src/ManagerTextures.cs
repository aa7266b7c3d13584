/// <summary>
/// Has no fields or overrides and inherits everything from Manager.
/// </summary>
public class ManagerTextures : Manager
{
}
