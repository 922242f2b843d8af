/*
 * Accepts a device-tuning request from the host and turns it into a .NET event. It normalizes the
 * parent dialog handle to an IntPtr and resolves the source device to the engine's model Device.
 * Both results are stored in the read-only properties, then OnStartDeviceTuning is raised for a
 * subscriber to act on.
 */
using MediaEngine.Logging;
using MediaEngine.Model;
using SFB.MediaManagerEx;
using System;
using System.Runtime.InteropServices;

namespace SFBConnector
{
    class MediaDeviceOptionsTunerExImpl : IMediaDeviceOptionsTunerEx
    {
        #region event_handling
        public delegate void StartDeviceTuningEventHandler(object sender, Device sourceDevice, IntPtr parentDialogHWND);

        // Declare the event.
        public event StartDeviceTuningEventHandler OnStartDeviceTuning;
        #endregion event_handling

        public IntPtr ParentDialogHWND { get; private set; }
        public Device SourceDevice { get; private set; } = null;

        private static Logger logger = new Logger(typeof(MediaDeviceOptionsTunerExImpl));

        public void StartDeviceTuning(IMediaDeviceEx sourceDevice, object parentOptionsDialogHWND)
        {
            // The handle may arrive boxed as any of four integer types. A UInt32 is cast to Int32
            // first, so its bit pattern is kept and values above Int32.MaxValue become negative.
            // null or any other type is rejected with E_MM_INVALIDARG.
            if (parentOptionsDialogHWND is UInt32)
                ParentDialogHWND = new IntPtr((Int32)(UInt32)parentOptionsDialogHWND);
            else if (parentOptionsDialogHWND is UInt64)
                ParentDialogHWND = new IntPtr((Int64)(UInt64)parentOptionsDialogHWND);
            else if (parentOptionsDialogHWND is Int32)
                ParentDialogHWND = new IntPtr((Int32)parentOptionsDialogHWND);
            else if (parentOptionsDialogHWND is Int64)
                ParentDialogHWND = new IntPtr((Int64)parentOptionsDialogHWND);
            else
            {
                logger.Error("Invalid parentOptionsDialogHWND for MediaDeviceOptionsTunerEx: " + parentOptionsDialogHWND);
                throw new COMException("", COMErrorCodes.E_MM_INVALIDARG);
            }

            // Only MediaDeviceExImpl is accepted; null or another implementation is rejected.
            // ParentDialogHWND has already been updated when this check fails.
            if (sourceDevice is MediaDeviceExImpl)
                this.SourceDevice = ((MediaDeviceExImpl)sourceDevice).GetModelDevice();
            else
            {
                logger.Error("Invalid sourceDevice for MediaDeviceOptionsTunerEx: " + (sourceDevice?.GetType().ToString() ?? "null"));
                throw new COMException("", COMErrorCodes.E_MM_INVALIDARG);
            }

            // Raised only after both arguments have passed validation; with no subscriber, nothing
            // happens.
            OnStartDeviceTuning?.Invoke(this, this.SourceDevice, this.ParentDialogHWND);
        }
   }
}
