/// <summary>
/// Declares no members and adds nothing to Manager's behaviour.
/// </summary>
public class ManagerMediaPlayers : Manager
{
}
