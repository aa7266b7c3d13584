/// <summary>
/// An empty subclass of Manager, so every member it has comes from the base.
/// </summary>
public class ManagerMidi : Manager
{
}
