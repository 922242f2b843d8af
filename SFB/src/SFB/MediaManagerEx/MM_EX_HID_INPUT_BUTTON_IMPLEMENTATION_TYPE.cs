/*
 * Input button implementation types, numbered implicitly so order sets values: two buttons 0,
 * single relative 1, single absolute 2.
 */
using System.Runtime.InteropServices;

namespace SFB.MediaManagerEx
{
    [TypeIdentifier("C1FE4EC2-3F26-468C-98CB-59BD405C047D", "SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON_IMPLEMENTATION_TYPE")]
    public enum MM_EX_HID_INPUT_BUTTON_IMPLEMENTATION_TYPE
    {
        MM_EX_HID_INPUT_BUTTON_IMPLEMENTATION_TYPE_TWO_BUTTONS,
        MM_EX_HID_INPUT_BUTTON_IMPLEMENTATION_TYPE_SINGLE_RELATIVE,
        MM_EX_HID_INPUT_BUTTON_IMPLEMENTATION_TYPE_SINGLE_ABSOLUTE,
    }
}
