/*
 * Adapts one HID telephony device, held as hidControl, to the IMediaHidDeviceEx COM interface.
 * Support queries look usages up in a capability set that the constructor parses once from the
 * device's capability string, and only on runtimes that pass IsRTMEVersionThunderballOrLater; on
 * older runtimes every query answers true. The display, icon, text and LED setters turn MM_EX
 * enums into MediaEngine model values and forward them to hidControl. Input runs the other way:
 * each instance subscribes to the shared endpoint's OnHIDEvent and keeps only events whose id
 * matches its device and that have an entry in the static registry. It then turns the usage code
 * into an MM_EX_HID_EVENT with an optional property collection and raises OnEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SFBConnector
{
    /// <summary>
    /// ComSourceInterfaces exposes OnEvent to COM clients as a connection-point event of
    /// _IMediaHidEventsEx, and AutoDispatch gives late-bound callers an IDispatch class interface.
    /// Removing either attribute changes what COM clients can see of this class.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(SFB.MediaManagerEx._IMediaHidEventsEx))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    class MediaHidDeviceExImpl : SFB.MediaManagerEx.IMediaHidDeviceEx, SFB.MediaManagerEx._IMediaHidEventsEx_Event
    {
        /// <summary>
        /// Registry of device wrappers keyed by string. OnHIDEvent indexes it with the incoming
        /// device id, so a device whose composite identifier has no entry has its input logged and
        /// dropped rather than raised.
        /// </summary>
        public static Dictionary<string, MediaHidDeviceExImpl> mediaHidDeviceExImpls = new Dictionary<string, MediaHidDeviceExImpl>();

        /// <summary>
        /// One logger is shared by all instances, so the log lines of different devices interleave.
        /// Only the device id in OnHIDEvent's line tells them apart.
        /// </summary>
        private static MediaEngine.Logging.Logger logger = new MediaEngine.Logging.Logger(typeof(MediaHidDeviceExImpl));

        /// <summary>
        /// The platform answers the runtime version check on which every capability decision
        /// depends.
        /// </summary>
        private MediaPlatformExImpl mediaPlatform;
        /// <summary>
        /// The device-layer control. Every setter forwards to it, passing null for the last two
        /// arguments, and its CompositeIdentifier filters incoming events.
        /// </summary>
        private MediaEngine.Model.HIDControl hidControl;
        private ushort displayLanguageID;
        private ushort displayVersionMajor;
        private ushort displayVersionMinor;
 
        // Capabilities
        private const int HID_USAGE_LED_MUTE = 0x80009; // 524297
        /// <summary>
        /// Each usage packs a HID usage page into the upper 16 bits and the usage ID into the lower
        /// 16. For example, 0x80017 splits into page 0x0008 and ID 0x0017. These LED usages are
        /// matched against the capability set and also passed as the led argument of
        /// hidControl.SetLEDState.
        /// </summary>
        private const int HID_USAGE_LED_OFF_HOOK = 0x80017; // 524311
        private const int HID_USAGE_LED_RING = 0x80018; // 524312
        private const int HID_USAGE_LED_MESSAGE_WAITING = 0x80019; // 524313
        private const int HID_USAGE_LED_SPEAKER = 0x8001E; // 524318
        private const int HID_USAGE_LED_HOLD = 0x80020; // 524320
        private const int HID_USAGE_LED_SEND_CALLS = 0x80024; // 524324
        
        /// <summary>
        /// Both button-page usages, together with the telephony programmable button, stand for the
        /// DELETE button. That holds in the support query and in OnHIDEvent.
        /// </summary>
        private const int HID_USAGE_BUTTON_1 = 0x90001; // 589825
        private const int HID_USAGE_BUTTON_7 = 0x90007; // 589831

        /// <summary>
        /// The telephony usages are int so they can serve as case labels in OnHIDEvent's switch
        /// over the int usage. When passed to capabilities.Contains they convert to uint without
        /// change, because every one of them is positive.
        /// </summary>
        private const int HID_USAGE_TELEPHONY_PROGRAMMABLE_BUTTON = 0xB0007; // 720903
        private const int HID_USAGE_TELEPHONY_HOOK_SWITCH = 0xB0020; // 720928
        private const int HID_USAGE_TELEPHONY_FLASH = 0xB0021; // 720929
        private const int HID_USAGE_TELEPHONY_REDIAL = 0xB0024; // 720932
        private const int HID_USAGE_TELEPHONY_SPEAKERPHONE = 0xB002B; // 720939
        private const int HID_USAGE_TELEPHONY_PHONE_MUTE = 0xB002F; // 720943
        private const int HID_USAGE_TELEPHONY_SEND = 0xB0031; // 720945
        private const int HID_USAGE_TELEPHONY_SPEED_DIAL = 0xB0050; // 720976
        private const int HID_USAGE_TELEPHONY_VOICE_MAIL = 0xB0070; // 721008
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_0 = 0xB00B0; // 721072
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_1 = 0xB00B1; // 721073
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_2 = 0xB00B2; // 721074
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_3 = 0xB00B3; // 721075
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_4 = 0xB00B4; // 721076
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_5 = 0xB00B5; // 721077
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_6 = 0xB00B6; // 721078
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_7 = 0xB00B7; // 721079
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_8 = 0xB00B8; // 721080
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_9 = 0xB00B9; // 721081
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_STAR = 0xB00BA; // 721082
        private const int HID_USAGE_TELEPHONY_PHONE_KEY_POUND = 0xB00BB; // 721083

        /// <summary>
        /// The vendor usages are uint because each one is above int.MaxValue (0xFF9C0001 &gt;
        /// 0x7FFFFFFF). For that reason they are only looked up in the capability set and never
        /// matched against OnHIDEvent's int usage.
        /// </summary>
        private const uint HID_USAGE_VENDOR_LOCAL_USER_NAME = 0xFF9C0001; // 4288217217
        private const uint HID_USAGE_VENDOR_LOCAL_USER_STATUS = 0xFF9C0002; // 4288217218
        private const uint HID_USAGE_VENDOR_DATE = 0xFF9C0003; // 4288217219
        private const uint HID_USAGE_VENDOR_TIME = 0xFF9C0004; // 4288217220
        private const uint HID_USAGE_VENDOR_CALL_STATUS = 0xFF9C0005; // 4288217221
        private const uint HID_USAGE_VENDOR_OTHER_PARTY_NAME = 0xFF9C0006; // 4288217222
        private const uint HID_USAGE_VENDOR_OTHER_PARTY_TITLE = 0xFF9C0007; // 4288217223
        private const uint HID_USAGE_VENDOR_SUBJECT = 0xFF9C0008; // 4288217224
        private const uint HID_USAGE_VENDOR_DURATION = 0xFF9C0009; // 4288217225
        private const uint HID_USAGE_VENDOR_NUMBER = 0xFF9C000A; // 4288217226
        private const uint HID_USAGE_VENDOR_OTHER_PARTY_NUMBER = 0xFF9C000B; // 4288217227
        private const uint HID_USAGE_VENDOR_CONVERSATION_ID = 0xFF9C000C; // 4288217228

        /// <summary>
        /// Only the presence icon usage is consulted, and it stands for MM_EX_HID_LED_PRESENCE in
        /// get_IsLEDSupported.
        /// </summary>
        private const uint HID_USAGE_VENDOR_PRESENCE_ICON = 0xFF9C8018; // 4288282392
        private const uint HID_USAGE_VENDOR_CALL_FORWARD_ICON = 0xFF9C801A; // 4288282394
        private const uint HID_USAGE_VENDOR_VOICE_MAIL_ICON = 0xFF9C801B; // 4288282395 

        /// <summary>
        /// Usages the device reports, filled only by the constructor. It stays empty on older
        /// runtimes, where the support queries bypass it.
        /// </summary>
        private HashSet<uint> capabilities = new HashSet<uint>();

        /// <summary>
        /// Builds the wrapper around one device. It parses capabilities before subscribing to
        /// events, so the support queries are ready by the time input can arrive.
        /// </summary>
        public MediaHidDeviceExImpl(MediaPlatformExImpl mPlatform, MediaEngine.Model.HIDControl hid)
        {
            logger.MethodEnter();
            // These display setup fields start at zero; SetDisplaySetupInfo forwards its arguments
            // to hidControl without storing them here.
            displayLanguageID = 0;
            displayVersionMajor = 0;
            displayVersionMinor = 0;

            mediaPlatform = mPlatform;
            hidControl = hid;

            // convert capabilies string ("0xB0031,0xB00BA,...") to HashSet
            if (mediaPlatform.IsRTMEVersionThunderballOrLater())
            {
                // On this path hidControl.Capabilities must be non-null, because Split is called
                // on it directly. Duplicate entries collapse in the HashSet.
                foreach(string caps in hidControl.Capabilities.Split(','))
                {
                    uint hexcaps;
                    // For " 0xB0031", Replace leaves " B0031" and HexNumber allows the surrounding
                    // whitespace, so the parse yields 0xB0031 (720945, the SEND usage). An entry
                    // written with an upper-case "0X", or with any non-hex text, fails TryParse
                    // and is skipped silently. Nothing is added for it and nothing is logged.
                    if (uint.TryParse(caps.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber, null, out hexcaps))
                        capabilities.Add(hexcaps);
                }
            }

            // The handler is attached to the single endpoint that serves all devices. This is why
            // OnHIDEvent must first compare ids: every wrapper receives every device's input.
            MediaPlatformExImpl.mediaEngine.Endpoint.OnHIDEvent += new MediaEngine.Model.Endpoint.OnHIDEventHandler(OnHIDEvent);

            logger.MethodExit();   
        }

        /// <summary>
        /// Passes the language and display version straight to the device, with nothing validated
        /// or cached. The language is logged as four hex digits, so 1033 is written as 0409.
        /// </summary>
        public void SetDisplaySetupInfo(ushort LanguageID, ushort DisplayMajorVersion, ushort DisplayMinorVersion)
        {
            logger.MethodEnter(string.Format("LanguageID: {0:X4}, MajorVersion: {1}, MinorVersion: {2}", LanguageID, DisplayMajorVersion, DisplayMinorVersion));

            hidControl.SetDisplaySetupInfo(LanguageID, DisplayMajorVersion, DisplayMinorVersion, null, null);

            logger.MethodExit();        
        }

          /// <summary>
          /// Reads the LCD flag from the device's UCQ string. A null UCQ, or one of five characters
          /// or fewer, counts as no screen.
          /// </summary>
          public bool HasLCDScreen
        {
          get{
                    logger.MethodEnter();

                    if (hidControl.UCQ != null && hidControl.UCQ.Length > 4) 
                    {                    
                          // The flag is the character at index 3. For UCQ "00010..." that
                          // character is '1', so the result is true; any other character, such as
                          // '0', gives false.
                          if (hidControl.UCQ[3] != '1')//3rd digit is the LCD/CRT flag.
                             return false;
                          else
                             return true;
                    }
                    else
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Every button is reported with the single-absolute implementation type, whatever enButton
        /// is.
        /// </summary>
        public SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON_IMPLEMENTATION_TYPE get_ButtonImplementationType(SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON enButton)
        {
            logger.MethodEnter();

                return SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON_IMPLEMENTATION_TYPE.MM_EX_HID_INPUT_BUTTON_IMPLEMENTATION_TYPE_SINGLE_ABSOLUTE;
        
        }

        /// <summary>
        /// Answers whether the device can send a given button. On newer runtimes it looks up the
        /// matching telephony or button usage in the capability set; any button without a case,
        /// such as an unknown enum value, stays false.
        /// </summary>
        public bool get_IsButtonSupported(SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON enButton)
        {
            bool supported = false;

            // Before the Thunderball-level runtime no capability set was parsed, so every button
            // is claimed as supported rather than none.
            if (!mediaPlatform.IsRTMEVersionThunderballOrLater())
                supported = true;
            else
            {
                switch (enButton)
                {
                    case SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON.MM_EX_HID_INPUT_BUTTON_HOOK:
                        supported = capabilities.Contains(HID_USAGE_TELEPHONY_HOOK_SWITCH);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON.MM_EX_HID_INPUT_BUTTON_FLASH:
                        supported = capabilities.Contains(HID_USAGE_TELEPHONY_FLASH);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON.MM_EX_HID_INPUT_BUTTON_SPEAKER:
                        supported = capabilities.Contains(HID_USAGE_TELEPHONY_SPEAKERPHONE);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON.MM_EX_HID_INPUT_BUTTON_MUTE:
                        supported = capabilities.Contains(HID_USAGE_TELEPHONY_PHONE_MUTE);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON.MM_EX_HID_INPUT_BUTTON_SEND:
                        supported = capabilities.Contains(HID_USAGE_TELEPHONY_SEND);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON.MM_EX_HID_INPUT_BUTTON_REDIAL:
                        supported = capabilities.Contains(HID_USAGE_TELEPHONY_REDIAL);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON.MM_EX_HID_INPUT_BUTTON_DELETE:
                        // DELETE counts as supported if any one of the three usages that
                        // OnHIDEvent turns into a DELETE event is present.
                        supported = capabilities.Contains(HID_USAGE_TELEPHONY_PROGRAMMABLE_BUTTON) || capabilities.Contains(HID_USAGE_BUTTON_1) || capabilities.Contains(HID_USAGE_BUTTON_7);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON.MM_EX_HID_INPUT_BUTTON_SPEEDDIAL:
                        supported = capabilities.Contains(HID_USAGE_TELEPHONY_SPEED_DIAL);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_INPUT_BUTTON.MM_EX_HID_INPUT_BUTTON_VOICEMAIL:
                        supported = capabilities.Contains(HID_USAGE_TELEPHONY_VOICE_MAIL);
                        break;
                }
            }

            // The log line is written after the result is known, so it records the answer as well
            // as the button asked about.
            logger.MethodEnter(string.Format("Button: {0}, Supported: {1}", enButton.ToString(), supported.ToString()));

            return supported;       
        }

       /// <summary>
       /// Same scheme as get_IsButtonSupported for LCD text fields, using the vendor usages. NONE
       /// and any field without a case report false on newer runtimes, and every field reports true
       /// on older ones.
       /// </summary>
       public bool get_IsLCDFieldSupported(SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD enLCDTextField)
        {
            bool supported = false;

            if (!mediaPlatform.IsRTMEVersionThunderballOrLater())
                supported = true;
            else
            {
                switch (enLCDTextField)
                {
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_LOCAL_USERNAME:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_LOCAL_USER_NAME);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_LOCAL_USERSTATUS:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_LOCAL_USER_STATUS);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_DATE:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_DATE);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_TIME:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_TIME);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_NUMBER:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_NUMBER);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_OTHER_PARTY_NAME:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_OTHER_PARTY_NAME);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_OTHER_PARTY_NUMBER:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_OTHER_PARTY_NUMBER);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_OTHER_PARTY_TITLE:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_OTHER_PARTY_TITLE);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_CALL_STATUS:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_CALL_STATUS);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_SUBJECT:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_SUBJECT);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_DURATION:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_DURATION);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_CONVERSATION_ID:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_CONVERSATION_ID);
                        break;
                }
            }

            logger.MethodEnter(string.Format("LCDField: {0}, Supported: {1}", enLCDTextField.ToString(), supported.ToString()));

            return supported;      
        }

        /// <summary>
        /// Maps each LED to the usage SetLEDState would send for it, except PRESENCE, which is
        /// checked against the vendor presence icon because presence is driven through
        /// SetPresenceLED instead. NONE reports false on newer runtimes.
        /// </summary>
        public bool get_IsLEDSupported(SFB.MediaManagerEx.MM_EX_HID_LED enLED)
        {
            bool supported = false;

            if (!mediaPlatform.IsRTMEVersionThunderballOrLater())
                supported = true;
            else
            {
                switch (enLED)
                {
                    case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_ACTIVE_CALL:
                        // The active-call LED is the off-hook indicator; the same pairing is used
                        // in SetLEDState.
                        supported = capabilities.Contains(HID_USAGE_LED_OFF_HOOK);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_RING:
                        supported = capabilities.Contains(HID_USAGE_LED_RING);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_SPEAKER:
                        supported = capabilities.Contains(HID_USAGE_LED_SPEAKER);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_MUTE:
                        supported = capabilities.Contains(HID_USAGE_LED_MUTE);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_VOICEMAIL:
                        supported = capabilities.Contains(HID_USAGE_LED_MESSAGE_WAITING);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_CALLFORWARDING:
                        supported = capabilities.Contains(HID_USAGE_LED_SEND_CALLS);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_PRESENCE:
                        supported = capabilities.Contains(HID_USAGE_VENDOR_PRESENCE_ICON);
                        break;
                    case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_HOLD:
                        supported = capabilities.Contains(HID_USAGE_LED_HOLD);
                        break;
                }
            }

            logger.MethodEnter(string.Format("LED: {0}, Supported: {1}", enLED.ToString(), supported.ToString()));

            return supported;        
        }

        /// <summary>
        /// Forwards a full reset to the device layer; no state in this wrapper is cleared, and the
        /// capability set is kept.
        /// </summary>
        public void ResetAll()
        {
            logger.MethodEnter();

            hidControl.ResetAll(null, null);

            logger.MethodExit();   
        }


        /// <summary>
        /// Translates the four display enums into one device call. The screen value falls back to
        /// no change, and each flag is true only for its single positive value.
        /// </summary>
        public void SetDisplayControl(SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT enScreenSelect, SFB.MediaManagerEx.MM_EX_HID_LCD_BACKLIGHT enBacklight, SFB.MediaManagerEx.MM_EX_HID_LCD_CLEAR_DISPLAY enClearDisplay, SFB.MediaManagerEx.MM_EX_HID_LCD_ENABLE_DISPLAY enEnableDisplay)
        {
            logger.MethodEnter("Screen: " + enScreenSelect.ToString() + ", Backlight: " + enBacklight.ToString() + ", ClearDisplay: " + enClearDisplay.ToString() + ", EnableDisplay: " + enEnableDisplay.ToString());

            // No change is what the device layer receives for NOCHANGE and for any value without a
            // case.
            MediaEngine.Model.DVDisplayControlScreenSelect enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_NO_CHANGE;
            bool vbBackLight = false;
            bool vbClearDisplay = false;
            bool vbEnableDisplay = false;

            // IDLE becomes the device's home screen. Both ACTIVE and INCALL select the in-call
            // screen, so the device cannot tell those two apart.
            switch (enScreenSelect)
            {
                case SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT.MM_EX_HID_LCD_SCREEN_IDLE:
                    enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_HOME_SCREEN;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT.MM_EX_HID_LCD_SCREEN_ACTIVE:
                    enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_IN_CALL;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT.MM_EX_HID_LCD_SCREEN_READYTOCALL:
                    enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_READY_TO_CALL;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT.MM_EX_HID_LCD_SCREEN_OUTGOINGCALL:
                    enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_OUTGOING_CALL;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT.MM_EX_HID_LCD_SCREEN_INCOMINGCALL:
                    enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_INCOMING_CALL;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT.MM_EX_HID_LCD_SCREEN_INCALL:
                    enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_IN_CALL;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT.MM_EX_HID_LCD_SCREEN_HOLDCALL:
                    enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_HOLD_CALL;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT.MM_EX_HID_LCD_SCREEN_ENDCALL:
                    enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_END_CALL;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_SCREEN_SELECT.MM_EX_HID_LCD_SCREEN_NOCHANGE:
                default:
                    enScreen = MediaEngine.Model.DVDisplayControlScreenSelect.SCREEN_SELECT_NO_CHANGE;
                    break;
            }

            // UNKNOWN and OFF both yield false. For example, BACKLIGHT_UNKNOWN sends vbBackLight =
            // false, which the device receives the same way as an explicit OFF.
            if (enBacklight != SFB.MediaManagerEx.MM_EX_HID_LCD_BACKLIGHT.MM_EX_HID_LCD_BACKLIGHT_UNKNOWN && enBacklight == SFB.MediaManagerEx.MM_EX_HID_LCD_BACKLIGHT.MM_EX_HID_LCD_BACKLIGHT_ON)
                vbBackLight = true;
            else
                vbBackLight = false;

            // Only CLEAR requests a clear. Any other value, UNKNOWN included, sends false.
            if (enClearDisplay != SFB.MediaManagerEx.MM_EX_HID_LCD_CLEAR_DISPLAY.MM_EX_HID_LCD_CLEAR_DISPLAY_UNKNOWN && enClearDisplay == SFB.MediaManagerEx.MM_EX_HID_LCD_CLEAR_DISPLAY.MM_EX_HID_LCD_CLEAR_DISPLAY_CLEAR)
                vbClearDisplay = true;
            else
                vbClearDisplay = false;

            // Only ENABLE sends true; UNKNOWN and the disabling value both send false.
            if (enEnableDisplay != SFB.MediaManagerEx.MM_EX_HID_LCD_ENABLE_DISPLAY.MM_EX_HID_LCD_ENABLE_DISPLAY_UNKNOWN && enEnableDisplay == SFB.MediaManagerEx.MM_EX_HID_LCD_ENABLE_DISPLAY.MM_EX_HID_LCD_ENABLE_DISPLAY_ENABLE)
                vbEnableDisplay = true;
            else
                vbEnableDisplay = false;

            hidControl.SetDisplayControl(enScreen, vbBackLight, vbClearDisplay, vbEnableDisplay, null, null);

            logger.MethodExit();   
        }

        /// <summary>
        /// Makes two device calls in order: presence through SetPresenceLED first, then the four
        /// boolean icons together in one hidControl.SetIcons call.
        /// </summary>
        public void SetIcons(SFB.MediaManagerEx.MM_EX_PRESENCE_STATE enPresenceState, bool vbCallForwarding, bool vbNewVoicemail, bool vbSpeaker, bool vbMute)
        {
             logger.MethodEnter("Presence: " + enPresenceState.ToString() + ", CallForwarding: " + vbCallForwarding.ToString() + ", NewVoicemail: " + vbNewVoicemail.ToString() + ", Speaker: " + vbSpeaker.ToString() + ", Mute: " + vbMute.ToString());

             SetPresenceLED(enPresenceState);
             hidControl.SetIcons(vbCallForwarding, vbNewVoicemail, vbSpeaker, vbMute, null, null);

            logger.MethodExit();   
        }

        /// <summary>
        /// Sends one text field to the device screen. Field types with no device counterpart, NONE
        /// among them, send nothing.
        /// </summary>
        public void SetLCDText(SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD enTextFieldType, string bstrTextValue)
        {
            // bstrTextValue must be non-null here, because the log line calls ToString on it
            // before any mapping.
            logger.MethodEnter("TextField: " + enTextFieldType.ToString() + ", String: " + bstrTextValue.ToString());

            // -1 is the "no field chosen" marker. It survives for NONE and for unknown enum
            // values, and the check below then skips the device call.
            MediaEngine.Model.DVDisplayFieldSupportIndex field = (MediaEngine.Model.DVDisplayFieldSupportIndex)(-1);
            switch (enTextFieldType)
            {
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_CALL_STATUS:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_CALL_STATUS;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_CONVERSATION_ID:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_CONVERSATION_ID;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_DATE:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_DATE;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_DURATION:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_DURATION;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_LOCAL_USERNAME:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_LOCAL_USER_NAME;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_LOCAL_USERSTATUS:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_LOCAL_USER_STATUS;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_NUMBER:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_NUMBER;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_OTHER_PARTY_NAME:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_OTHER_PARTY_NAME;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_OTHER_PARTY_NUMBER:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_OTHER_PARTY_NUMBER;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_OTHER_PARTY_TITLE:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_OTHER_PARTY_TITLE;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_SUBJECT:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_SUBJECT;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_TIME:
                    field = MediaEngine.Model.DVDisplayFieldSupportIndex.DISPLAY_FIELD_TIME;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LCD_TEXT_FIELD.MM_EX_HID_LCD_TEXT_FIELD_NONE:
                    break;
            }

            // Only a mapped field reaches the device. For example, a SUBJECT text goes out as
            // DISPLAY_FIELD_SUBJECT, while NONE produces no call at all.
            if (field != (MediaEngine.Model.DVDisplayFieldSupportIndex)(-1))
                hidControl.SetLCDText(field, bstrTextValue, null, null);

            logger.MethodExit();   
        }

        /// <summary>
        /// Turns one LED on or off by its HID LED usage. PRESENCE has no case here, so presence
        /// must go through SetPresenceLED.
        /// </summary>
        public void SetLEDState(SFB.MediaManagerEx.MM_EX_HID_LED enLEDType, bool vbOn)
        {
            logger.MethodEnter("LEDType: " + enLEDType.ToString() + ", State: " + vbOn.ToString());

            // Zero marks "no LED"; NONE, PRESENCE and unknown values keep it, and the check below
            // then skips the device call.
            int led = 0;

            switch (enLEDType)
            {
                case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_ACTIVE_CALL:
                    led = HID_USAGE_LED_OFF_HOOK;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_RING:
                    led = HID_USAGE_LED_RING;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_SPEAKER:
                    led = HID_USAGE_LED_SPEAKER;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_MUTE:
                    led = HID_USAGE_LED_MUTE;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_VOICEMAIL:
                    led = HID_USAGE_LED_MESSAGE_WAITING;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_CALLFORWARDING:
                    led = HID_USAGE_LED_SEND_CALLS;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_HOLD:
                    led = HID_USAGE_LED_HOLD;
                    break;
                case SFB.MediaManagerEx.MM_EX_HID_LED.MM_EX_HID_LED_NONE:
                    break;
            }

            // For example, MUTE with vbOn true sends usage 0x80009 and true. A value that kept led
            // at 0 reaches nothing.
            if (led != 0) 
               hidControl.SetLEDState(led, vbOn, null, null);

            logger.MethodExit();           
        }

        /// <summary>
        /// Maps the client presence state onto the device's presence display and sends it in one
        /// call. SetIcons also reaches the device through this method.
        /// </summary>
        public void SetPresenceLED(SFB.MediaManagerEx.MM_EX_PRESENCE_STATE enPresenceState)
        {
            logger.MethodEnter("Presence: " + enPresenceState.ToString());

            // ONLINE is the fallback for any state without a case.
            MediaEngine.Model.DVDeviceDisplayPresence state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_ONLINE;

            switch (enPresenceState)
            {
                case SFB.MediaManagerEx.MM_EX_PRESENCE_STATE.MM_EX_PRESENCE_STATE_AWAY:
                    state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_AWAY;
                    break;
                case SFB.MediaManagerEx.MM_EX_PRESENCE_STATE.MM_EX_PRESENCE_STATE_BUSY:
                    // BUSY (in a call) is shown as busy.
                    state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_BUSY;
                    break;
                case SFB.MediaManagerEx.MM_EX_PRESENCE_STATE.MM_EX_PRESENCE_STATE_DND:
                    state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_DO_NOT_DISTURB;
                    break;
                case SFB.MediaManagerEx.MM_EX_PRESENCE_STATE.MM_EX_PRESENCE_STATE_IDLE:
                    state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_IDLE;
                    break;
                // IDLEBUSY is shown as plain IDLE, so the busy part does not reach the device.
                case SFB.MediaManagerEx.MM_EX_PRESENCE_STATE.MM_EX_PRESENCE_STATE_IDLEBUSY:
                    state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_IDLE; 
                    break;
                case SFB.MediaManagerEx.MM_EX_PRESENCE_STATE.MM_EX_PRESENCE_STATE_NOTSET:
                    state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_NOT_SET;
                    break;
                case SFB.MediaManagerEx.MM_EX_PRESENCE_STATE.MM_EX_PRESENCE_STATE_OFFLINE:
                    state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_OFFLINE;
                    break;
                case SFB.MediaManagerEx.MM_EX_PRESENCE_STATE.MM_EX_PRESENCE_STATE_ONLINE:
                    state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_ONLINE;
                    break;
                case SFB.MediaManagerEx.MM_EX_PRESENCE_STATE.MM_EX_PRESENCE_STATE_ONLINEIDLE:
                    state = MediaEngine.Model.DVDeviceDisplayPresence.PRESENCE_ONLINE_IDLE;
                    break;
            }

            hidControl.SetPresenceLED(state, null, null);

            logger.MethodExit();   
        }

        /// <summary>
        /// Builds a fixed 127-character certification string from the device's UCQ: the UCQ comes
        /// first, padded on the right with '0'. A null UCQ yields 127 zeros.
        /// </summary>
        public string UcCertificationString
        {
            get
            {
                    logger.MethodEnter(string.Format("Name: {0} ID: {1} UCQ: {2}", hidControl.CompositeDeviceName, hidControl.CompositeIdentifier, hidControl.UCQ));

                    // For UCQ "0010", Remove drops the first 4 zeros and Insert puts "0010" in
                    // front, leaving "0010" followed by 123 zeros. UCQ must be at most 127
                    // characters long, or Remove throws ArgumentOutOfRangeException.
                    return new string('0', 127).Remove(0, (hidControl.UCQ ?? "").Length).Insert(0, hidControl.UCQ ?? "");
            }
        }

        /// <summary>
        /// Handler for every device's input on the shared endpoint. It keeps only this device's
        /// events, maps the usage to a client event plus optional properties, and raises OnEvent on
        /// this instance.
        /// </summary>
        private void OnHIDEvent(string id, int usage, bool on)
        {
            // The id is compared before anything is logged, so other devices' traffic adds no log
            // lines for this wrapper.
            if (id != hidControl.CompositeIdentifier)
                return;

            logger.MethodEnter(string.Format("DeviceID: {0}, Usage: {1:X}, State: {2}", id, usage, on.ToString()));

            // The registry indexer throws KeyNotFoundException for a missing id, and the catch
            // below turns that into a debug line. A key present with a null value returns early
            // instead.
            try
            {
                // we're getting events from some other device not managed by MediaPlatformEx, so ignore
                if (mediaHidDeviceExImpls[id] == null)
                    return;

                // A usage without a case leaves NONE with null properties, and OnEvent is still
                // raised with those values.
                SFB.MediaManagerEx.MM_EX_HID_EVENT hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_NONE;
                MediaPropertyCollectionExImpl properties = null;

                switch (usage)
                {
                    // Any of the three button usages raises the same DELETE event without
                    // properties, matching get_IsButtonSupported's DELETE rule.
                    case HID_USAGE_BUTTON_1:
                    case HID_USAGE_BUTTON_7:
                    case HID_USAGE_TELEPHONY_PROGRAMMABLE_BUTTON:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DELETE;
                        break;
                    // The hook event carries the on/off state of the switch as the hook-switch
                    // status property, so the client learns the direction as well as the fact of a
                    // change.
                    case HID_USAGE_TELEPHONY_HOOK_SWITCH:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_HOOK;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_HOOKSWITCH_STATUS), on);
                        break;
                    case HID_USAGE_TELEPHONY_FLASH:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_FLASH;
                        break;
                    case HID_USAGE_TELEPHONY_REDIAL:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_REDIAL;
                        break;
                    case HID_USAGE_TELEPHONY_SPEAKERPHONE:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_SPEAKER;
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_MUTE:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_MUTE;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_HOOKSWITCH_STATUS), on);
                        break;
                    case HID_USAGE_TELEPHONY_SEND:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_SEND;
                        break;
                    // The speed-dial state is sent as a character code in the dial-digit property:
                    // pressed gives (int)'1' = 49, released gives (int)'0' = 48.
                    case HID_USAGE_TELEPHONY_SPEED_DIAL:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_SPEEDDIAL;
                        properties = new MediaPropertyCollectionExImpl();
                        if (on)
                            properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'1');
                        else
                            properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'0');
                        break;
                    // Each keypad usage raises a DIALPAD event whose dial-digit property is the
                    // key's character code. For example, KEY_5 sends (int)'5' = 53 and POUND sends
                    // (int)'#' = 35. The on state is not passed, so press and release produce the
                    // same event.
                    case HID_USAGE_TELEPHONY_PHONE_KEY_0:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'0');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_1:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'1');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_2:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'2');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_3:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'3');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_4:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'4');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_5:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'5');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_6:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'6');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_7:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'7');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_8:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'8');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_9:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'9');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_STAR:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'*');
                        break;
                    case HID_USAGE_TELEPHONY_PHONE_KEY_POUND:
                        hidEvent = SFB.MediaManagerEx.MM_EX_HID_EVENT.MM_EX_HID_EVENT_DIALPAD;
                        properties = new MediaPropertyCollectionExImpl();
                        properties.AddProperty(((int)SFB.MediaManagerEx.MM_EX_MEDIA_PROPERTY_ID.MM_EX_MEDIA_PROPERTY_ID_HID_DIAL_DIGIT), (int)'#');
                        break;
                }

                // The event is raised only when a client has subscribed; with no subscriber the
                // mapped event is dropped silently.
                if (OnEvent != null)
                    OnEvent(this, hidEvent, properties);
            }
            catch (KeyNotFoundException)
            {
                // Reached when the id matches this device but the registry has no entry for it, so
                // the input is discarded.
                logger.Debug(string.Format("MediaHidDevice {0} does not exist.", id));
            }
            

            logger.MethodExit();            
        }

        /// <summary>
        /// Raised from OnHIDEvent on the endpoint's thread with the sender, event kind and optional
        /// properties. ComSourceInterfaces exposes it to COM clients.
        /// </summary>
        public event SFB.MediaManagerEx._IMediaHidEventsEx_OnEventEventHandler OnEvent;


    }
}
