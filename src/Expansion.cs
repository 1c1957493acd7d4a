/// <summary>
/// Four states of an expandable element, the two settled ones plus the transitions between them.
/// </summary>
public enum Expansion
{
    Collapsed,
    Collapsing,
    Expanding,
    Expanded,
}
