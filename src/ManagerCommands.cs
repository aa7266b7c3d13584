/*
 * Executes each command on ManagerObjects and pushes it onto a list used as an undo stack. Undo
 * reverts and pops only the newest command and ignores an empty list. Initialize creates the list
 * and must come first. SetObjectProperty swaps a named parameter's value and keeps the old one for
 * its undo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalteTix;

/// <summary>
/// Runs the commands that change the project and keeps them so the last one can be undone.
/// </summary>
public class ManagerCommands : Manager
{
    public List<Command> Commands { get; private set; }

    public override void Initialize()
    {
        base.Initialize();

        Commands = new List<Command>();

        Initialized = true;
    }

    public void AddCommand(Command command)
    {
        command.Execute(ManagerObjects);
        // The command is added only after Execute returns, so one that throws is never kept for
        // undo.
        Commands.Add(command);
    }

    public void Undo()
    {
        if (Commands.Count == 0)
            return;

        Commands[Commands.Count - 1].Undo(ManagerObjects);
        Commands.RemoveAt(Commands.Count - 1);
    }

    public abstract class Command
    {
        public abstract void Execute(ManagerObjects managerObjects);
        public abstract void Undo(ManagerObjects managerObjects);
    }

    /// <summary>
    /// Sets the object's property, or setting, of the parameter's name to the parameter's value.
    /// </summary>
    public class SetObjectProperty : Command
    {
        readonly Guid objectId;
        readonly DataParameter parameter;
        object oldValue;

        public SetObjectProperty(Guid objectId, DataParameter parameter)
        {
            this.objectId = objectId;
            this.parameter = parameter;
        }

        public override void Execute(ManagerObjects managerObjects)
        {
            DataParameter objectParameter = GetObjectParameter(managerObjects);
            // This is saved on every Execute, so Undo restores the value from just before the
            // latest run.
            oldValue = objectParameter.ObjectValue;
            objectParameter.ObjectValue = parameter.ObjectValue;
        }

        public override void Undo(ManagerObjects managerObjects)
        {
            GetObjectParameter(managerObjects).ObjectValue = oldValue;
        }

        DataParameter GetObjectParameter(ManagerObjects managerObjects)
        {
            DataObject dataObject = managerObjects.GetDataObject(objectId);
            // Properties are searched before settings, so a name found in both resolves to the
            // property. First throws when neither list has the name.
            return dataObject.Properties.Concat(dataObject.Settings).First(objectParameter => objectParameter.Name == parameter.Name);
        }
    }
}
