/*
 * Message popup kinds, ranging from questions to messages shown without buttons.
 */
namespace Assets.Code.View
{
    public enum MessageType
    {
        Question,
        Information,
        StartOfTurn,
        NoButton
    }
}
