// Stand-in for Odin Inspector's attribute enums that the game names (values as in Odin).
namespace Sirenix.OdinInspector
{
    public enum TitleAlignments
    {
        Left = 0
    }

    public enum InlineEditorModes
    {
        GUIOnly = 0,
        LargePreview = 4
    }

    public enum InlineEditorObjectFieldModes
    {
        Boxed = 0
    }

    public enum InfoMessageType
    {
        Info = 1
    }
}
