/// <summary>
/// Has no members of its own, and all its behaviour is inherited from Manager.
/// </summary>
public class ManagerInputs : Manager
{
}
