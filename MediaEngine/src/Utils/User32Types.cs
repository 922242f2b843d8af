using System;

namespace MediaEngine.Utils
{
    /// <summary>
    /// GetWindowLong/GetWindowLongPtr index (GWL_*).
    /// </summary>
    public enum GetWindowLongFlags : int
    {
        GWL_WNDPROC = -4,
        GWL_HINSTANCE = -6,
        GWL_HWNDPARENT = -8,
        GWL_ID = -12,
        GWL_STYLE = -16,
        GWL_EXSTYLE = -20,
        GWL_USERDATA = -21
    }

    /// <summary>
    /// GetWindow relationship (GW_*).
    /// </summary>
    public enum GetWindowFlags : uint
    {
        GW_HWNDFIRST = 0,
        GW_HWNDLAST = 1,
        GW_HWNDNEXT = 2,
        GW_HWNDPREV = 3,
        GW_OWNER = 4,
        GW_CHILD = 5,
        GW_ENABLEDPOPUP = 6
    }

    /// <summary>
    /// GetAncestor flags (GA_*).
    /// </summary>
    public enum GetAncestorFlags : uint
    {
        GA_PARENT = 1,
        GA_ROOT = 2,
        GA_ROOTOWNER = 3
    }

    /// <summary>
    /// WinEvent event constants used with SetWinEventHook.
    /// </summary>
    public enum WinEventType : uint
    {
        EVENT_SYSTEM_FOREGROUND = 0x0003,
        EVENT_SYSTEM_MINIMIZESTART = 0x0016,
        EVENT_SYSTEM_MINIMIZEEND = 0x0017,
        EVENT_SYSTEM_DESKTOPSWITCH = 0x0020,
        EVENT_OBJECT_DESTROY = 0x8001,
        EVENT_OBJECT_REORDER = 0x8004,
        EVENT_OBJECT_LOCATIONCHANGE = 0x800B,
        EVENT_OBJECT_PARENTCHANGE = 0x800F,
        EVENT_OBJECT_CLOAKED = 0x8017,
        EVENT_OBJECT_UNCLOAKED = 0x8018
    }

    /// <summary>
    /// SetWinEventHook flags.
    /// </summary>
    [Flags]
    public enum WinEventHookFlags : uint
    {
        WINEVENT_OUTOFCONTEXT = 0x0000
    }

    /// <summary>
    /// OpenInputDesktop flags.
    /// </summary>
    [Flags]
    public enum OpenDesktopFlags : uint
    {
        DF_NONE = 0x0000
    }

    /// <summary>
    /// Desktop access rights.
    /// </summary>
    [Flags]
    public enum OpenDesktopAccess : uint
    {
        DESKTOP_READOBJECTS = 0x0001,
        DESKTOP_WRITEOBJECTS = 0x0080
    }

    /// <summary>
    /// GetUserObjectInformation index (UOI_*).
    /// </summary>
    public enum UserObjectInformation : int
    {
        UOI_NAME = 2
    }

    /// <summary>
    /// GetLayeredWindowAttributes flags (LWA_*).
    /// </summary>
    [Flags]
    public enum LayeredWindowAttributesFlags : uint
    {
        LWA_COLORKEY = 0x00000001,
        LWA_ALPHA = 0x00000002
    }
}
