/// <summary>
/// Each Initialize replaces ProgressionBox with a new, empty one, dropping earlier step progress.
/// </summary>
public class ManagerUI : Manager
{
    public ProgressionBox ProgressionBox { get; private set; }

    public override void Initialize()
    {
        base.Initialize();

        ProgressionBox = new ProgressionBox();

        Initialized = true;
    }
}
