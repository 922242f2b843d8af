/*
 * A video sink that stores a window handle passed in over COM as a render context and hands it
 * back in the integer width that matches the process. SetRenderContext raises
 * OnVideoWindowHWNDChanged after each accepted value. The other device calls throw E_NOTIMPL.
 */
using System;
using System.Runtime.InteropServices;
using MediaEngine.Logging;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    class MediaVideoSinkDeviceExImpl : IMediaVideoSinkDeviceEx
    {
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        public delegate void OnVideoWindowHWNDChangedHandler(MediaVideoSinkDeviceExImpl source, IntPtr newVideoWindowHWND);

        private static Logger logger = new Logger(typeof(MediaVideoSinkDeviceExImpl));

        public event OnVideoWindowHWNDChangedHandler OnVideoWindowHWNDChanged;

        /// <summary>
        /// Zero until SetRenderContext succeeds, and only SetRenderContext changes it.
        /// </summary>
        public IntPtr VideoWindowHWND { get; private set; }

        /// <summary>
        /// The boxed type depends on the process: ulong in a 64-bit process and uint in a 32-bit
        /// one.
        /// </summary>
        public void GetRenderContext(out object pRenderContext)
        {
            if (Environment.Is64BitProcess)
            {
                pRenderContext = (ulong)VideoWindowHWND.ToInt64();
            }
            else
            {
                pRenderContext = (uint)VideoWindowHWND.ToInt32();
            }
        }

        public void SetRenderContext(object RenderContext)
        {
            // Accepts signed or unsigned 32-bit and 64-bit integers. Unsigned values are cast to
            // the signed type of the same width before the IntPtr is built.
            if (RenderContext is uint)
            {
                VideoWindowHWND = new IntPtr((int)(uint)RenderContext);
            }
            else if (RenderContext is UInt64)
            {
                VideoWindowHWND = new IntPtr((Int64)(UInt64)RenderContext);
            }
            else if (RenderContext is int)
            {
                VideoWindowHWND = new IntPtr((int)RenderContext);
            }
            else if (RenderContext is Int64)
            {
                VideoWindowHWND = new IntPtr((Int64)RenderContext);
            }
            else
            {
                // Any other type, including null, is logged and rejected with E_INVALIDARG, and
                // the stored handle stays unchanged.
                logger.Error("Invalid RenderContext for VideoSinkDevice: " + RenderContext);
                throw new COMException("", E_INVALIDARG);
            }

            // Raised after every accepted call, even when the new handle equals the previous one.
            if (OnVideoWindowHWNDChanged != null)
                OnVideoWindowHWNDChanged(this, this.VideoWindowHWND);
        }

        public void SetVideoPreference(uint Width, uint Height)
        {
            throw new COMException("", E_NOTIMPL);
        }

        public void QueryProperty(MM_EX_DEVICE_PROPERTY enPropertyId, out object pvPropertyValue)
        {
            throw new COMException("", E_NOTIMPL);
        }

        public void SetHIDCommand(bool FeatureOrUsage, uint BufferSize, ref byte Buffer, ulong TimeStamp)
        {
            throw new COMException("", E_NOTIMPL);
        }

        public void SetProperty(MM_EX_DEVICE_PROPERTY enPropertyId, object vPropertyValue, IMediaOperationContextEx pOperationContext = null)
        {
            throw new COMException("", E_NOTIMPL);
        }
        public void GetHidDevice(out IMediaHidDeviceEx ppMediaHidDevice)
        {
            throw new COMException("", E_NOTIMPL);
        }
    }
}
