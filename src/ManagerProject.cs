/// <summary>
/// A Manager subclass with an empty body, so base behaviour applies unchanged.
/// </summary>
public class ManagerProject : Manager
{
}
