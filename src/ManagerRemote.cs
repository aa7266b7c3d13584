/// <summary>
/// An empty Manager type whose initialization falls entirely to the base class.
/// </summary>
public class ManagerRemote : Manager
{
}
