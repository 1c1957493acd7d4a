/*
 * Lets callers read or set the target player of any targeting event.
 */
namespace Assets.Code.Domain.Events
{
    public interface ITargetPlayerEvent
    {
        int TargetPlayerLocalID { get; set; }
    }
}
