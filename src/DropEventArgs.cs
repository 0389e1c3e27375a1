/*
 * Event data carrying a RaycastHit for a drop event.
 */
using UnityEngine;

public class DropEventArgs : System.EventArgs
{
    public RaycastHit Hit { get; set; }

    public DropEventArgs()
    {
    }
}
