/*
 * Exposes the single HID callback as a .NET event. Through the ComEventInterface mapping, handlers
 * can subscribe to _IMediaHidEventsEx without implementing it.
 */
namespace SFB.MediaManagerEx
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx._IMediaHidEventsEx_Event"), ComEventInterface(typeof(_IMediaHidEventsEx), typeof(_IMediaHidEventsEx))]
    public interface _IMediaHidEventsEx_Event
    {
        event _IMediaHidEventsEx_OnEventEventHandler OnEvent;
    }
}
