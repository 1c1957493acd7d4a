/*
 * Contract for a UI element that is shown and hidden through a four-state Visibility.
 */
using System.ComponentModel;
using UnityEngine;

public enum Visibility
{
    Hidden,
    Hiding,
    Showing,
    Visible
}

public interface UIFrontElement
{
    /// <summary>
    /// DefaultValue is only metadata, so implementers must set the initial state themselves.
    /// </summary>
    [DefaultValue(Visibility.Hidden)]
    Visibility Visibility { get; set; }

    void Show();

    void Hide();
}
