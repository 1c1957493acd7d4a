/*
 * A view that names itself for analytics and sends a screen-display event.
 */
namespace Assets.Code.View
{
    public interface IAnalyticsView
    {
        string ViewName { get; }
        bool IsView { get; }
        void SendAnalyticsScreenDisplay();
    }
}
