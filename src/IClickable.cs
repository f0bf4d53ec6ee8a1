using UnityEngine;

/// <summary>
/// IClickable.cs
/// this is the interface that gets implemented by GUI's that have to be 
/// clicked for the purposes of buttons and helper routines.
/// </summary>
public interface IClickable
{
    /// <summary>
    /// Called when the player clicks a GUI element that implements this.
    /// </summary>
    void OnClick();
}
