using System;
using MediaEngine.JsonRpc;
using MediaEngine.Logging;
using MediaEngine.Model;

namespace MediaEngine.CEIP
{
    /// <summary>
    /// Sends this client's CEIP metrics to the service over JSON-RPC, as WmiClient sends its
    /// objects.
    /// </summary>
    public class CeipClient
    {
        static Logger logger = new Logger(typeof(CeipClient));

        JsonRpcClient jsonRpcClient;

        public CeipClient(JsonRpcClient jsonRpcClient)
        {
            this.jsonRpcClient = jsonRpcClient;
        }

        /// <summary>
        /// Called when the user picks a device: isCaptureDevice is true for microphone and camera,
        /// false for speaker. Connects on demand; failures are logged, never thrown.
        /// </summary>
        public void UpdateDeviceMetrics(Device device, bool isCaptureDevice)
        {
            try
            {
                var metrics = new CeipDeviceMetrics
                {
                    Device_Type = device.Type.ToString(),
                    Device_Name = device.Name,
                    Device_DriverVersion = device.DriverVersion,
                    Capture = isCaptureDevice,
                    Aec = device.Type != DVDeviceType.DVDT_AudioCapture ? AecType.DISBALED :
                        MediaEngineLibrary.MediaControlsSettingsStorage.ReadAEC() ? AecType.WEBRTC_AEC3 : AecType.SPEEX
                };
                if (!jsonRpcClient.IsConnected) jsonRpcClient.Connect();
                jsonRpcClient.Send(new JsonRpcRequest(CeipSettings.MethodUpdateCeipMetrics, metrics, JsonRpcClient.UniqueRequestId));
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
    }
}
