/// <summary>
/// Contributes no members beyond what it inherits from Manager.
/// </summary>
public class ManagerOutputs : Manager
{
}
