using System;
using UnityEngine;

/// <summary>
/// Lets the pointer select and drag the object it stands for.
/// </summary>
public class SelectableObject : MonoBehaviour
{
    public Guid DataObjectId { get; private set; }

    public event EventHandler Dragging;
    public event EventHandler EndDrag;

    public void Initialise(Guid dataObjectId)
    {
        DataObjectId = dataObjectId;
    }

    void OnMouseDown()
    {
        FindAnyObjectByType<ManagerObjects>().DataObjectSelectedId = DataObjectId;
    }

    void OnMouseDrag()
    {
        Dragging?.Invoke(this, EventArgs.Empty);
    }

    void OnMouseUp()
    {
        EndDrag?.Invoke(this, EventArgs.Empty);
    }
}
