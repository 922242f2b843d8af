/*
 * Mirrors the media engine's connector state, available devices and active calls into WMI
 * instances by sending JSON-RPC requests such as PublishConnector, PublishDevice, PublishCall,
 * RevokeDevice and RevokeCall over a JsonRpcClient. The constructor fills a connector object from
 * RmepClient data, hooks its change events and publishes it. It then hooks the library's device
 * and call events and starts a five-second timer that republishes every tracked call. The
 * connector, the devices map keyed by type and unique id, and the calls map keyed by CallID are
 * the state shared by the handlers, and every object sent is stamped with this instance's random
 * ClientID. All sends go through SendRequest, which connects on demand and logs and swallows
 * errors.
 */
using MediaEngine.JsonRpc;
using MediaEngine.Logging;
using MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Instrumentation;
using System.Windows.Threading;

namespace MediaEngine.WMI
{
    public class WmiClient
    {
        static Logger logger = new Logger(typeof(WmiClient));
        /// <summary>
        /// Interval of the statistics timer, so each tracked call is refreshed and republished
        /// every five seconds.
        /// </summary>
        static TimeSpan UpdateCallStatsTimeout = new TimeSpan(0, 0, 5);

        /// <summary>
        /// A fresh GUID per instance, stamped on the connector and on every device and call so the
        /// published instances can be tied back to this client.
        /// </summary>
        readonly string ClientID;
        JsonRpcClient jsonRpcClient;
        Obrotro_HDXRTConnector connector;                                // Active RTC Connector instance
        Dictionary<string, Obrotro_HDXRTConnector_Call> calls;           // Active calls
        /// <summary>
        /// Keyed by the (Device_Type, Device_UniqueId) pair, so the same id under two device types
        /// gives two entries; Tuple compares by value, so keys built from equal strings match.
        /// </summary>
        Dictionary<Tuple<string, string>, Obrotro_HDXRTConnector_Device> devices;      // Active devices
        DispatcherTimer updateCallStatsTimer;

        /// <summary>
        /// Static, so it is shared: each constructor overwrites it, and the most recently
        /// constructed instance's registry reading applies to all instances.
        /// </summary>
        static bool bUnmaskUserSpecificWMIData = false;

        public WmiClient(JsonRpcClient jsonRpcClient, RmepClient rmepclient)
        {
            // Save properties
            ClientID = Guid.NewGuid().ToString();
            this.jsonRpcClient = jsonRpcClient;
            // The handlers are attached before the first SendRequest so that the response to the
            // initial publish is logged.
            this.jsonRpcClient.OnResponse += JsonRpcClient_OnResponse;
            this.jsonRpcClient.OnReconnect += JsonRpcClient_OnReconnect;

            // Read whether user specific data is shown in WMI
            bUnmaskUserSpecificWMIData = RegistrySettings.Read(RegistryRootKey.CurrentUserOrLocalMashine, RegistrySettings.ConnectorRootPath, "UserSessionWMIData", false);
            logger.Debug("UserSessionWMIData : " + bUnmaskUserSpecificWMIData.ToString());

            // Create the connector and publish it
            connector = new Obrotro_HDXRTConnector() { RTC_ClientID = ClientID };
            connector.UpdateRTCInfo(rmepclient.ClientVersion, rmepclient.rtcInfo);
            connector.UpdateUserName(rmepclient.UserName, bUnmaskUserSpecificWMIData);
            rmepclient.OnUserNameChanged += UpdateUserName;
            connector.UpdateStatus(rmepclient.Status, rmepclient.RemoteMode);
            rmepclient.OnClientStatusChanged += UpdateStatus;
            connector.UpdateRTMEInfo(rmepclient.rtmeInfo, rmepclient.IsVersionMismatch(true), bUnmaskUserSpecificWMIData);
            rmepclient.OnRTMEInfoChanged += UpdateRTMEInfo;
            // Published only after all three update groups have filled the connector, so the first
            // instance sent is complete.
            SendRequest("PublishConnector", connector, JsonRpcClient.UniqueRequestId);

            // Create the list of call/device instances
            devices = new Dictionary<Tuple<string, string>, Obrotro_HDXRTConnector_Device>();
            MediaEngineLibrary.Instance.Endpoint.OnDeviceAvailabilityChanged += OnDeviceAvailabilityChanged;

            // The map is created before the call events are hooked, so the call handlers never see
            // a null map.
            calls = new Dictionary<string, Obrotro_HDXRTConnector_Call>();
            MediaEngineLibrary.Instance.Endpoint.MediaCalls.OnCallCreated += OnMediaCallCreated;
            MediaEngineLibrary.Instance.Endpoint.MediaCalls.OnCallRemoved += OnMediaCallRemoved;

            // Ticks drive UpdateCallStatistics every UpdateCallStatsTimeout until Dispose stops
            // the timer.
            updateCallStatsTimer = CallDispatcher.Default.CreateTimer(WmiClient.UpdateCallStatsTimeout);
            updateCallStatsTimer.Tick += UpdateCallStatistics;
            updateCallStatsTimer.Start();
        }

        /// <summary>
        /// Stops the timer and leaves the library's device and call events and the reconnects:
        /// their handlers connect on demand, so a disposed client would publish again under its
        /// old ID when the library connects anew.
        /// </summary>
        public void Dispose()
        {
            // The null check lets Dispose run twice without touching a stopped timer.
            if (updateCallStatsTimer != null)
            {
                updateCallStatsTimer.Stop();
                updateCallStatsTimer = null;
            }
            jsonRpcClient.OnReconnect -= JsonRpcClient_OnReconnect;
            MediaEngineLibrary.Instance.Endpoint.OnDeviceAvailabilityChanged -= OnDeviceAvailabilityChanged;
            MediaEngineLibrary.Instance.Endpoint.MediaCalls.OnCallCreated -= OnMediaCallCreated;
            MediaEngineLibrary.Instance.Endpoint.MediaCalls.OnCallRemoved -= OnMediaCallRemoved;
        }

        /// <summary>
        /// Republishes the connector on every status change. When the new status is anything other
        /// than Connected, it revokes each tracked call by CallID and empties the map. A later
        /// OnMediaCallRemoved for those calls then finds nothing and sends nothing.
        /// </summary>
        void UpdateStatus(RmepClient client, ClientStatus status)
        {
            try
            {
                // Update the connector
                connector.UpdateStatus(status, client.RemoteMode);
                SendRequest("PublishConnector", connector, JsonRpcClient.UniqueRequestId);

                // If the client is disconnected, remove all calls
                if (status != ClientStatus.Connected)
                {
                    foreach (var call in calls)
                    {
                        try
                        {
                            SendRequest("RevokeCall", call.Key, JsonRpcClient.UniqueRequestId);
                        }
                        catch (Exception e)
                        {
                            logger.Error(e);
                        }
                    }
                    // Cleared after the loop, because removing entries while enumerating a
                    // Dictionary throws.
                    calls.Clear();
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        void UpdateUserName(RmepClient client, string userName)
        {
            try
            {
                connector.UpdateUserName(userName, bUnmaskUserSpecificWMIData);
                SendRequest("PublishConnector", connector, JsonRpcClient.UniqueRequestId);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        void UpdateRTMEInfo(RmepClient client, RmepClient.RTMEInfo rtmeInfo)
        {
            try
            {
                connector.UpdateRTMEInfo(rtmeInfo, client.IsVersionMismatch(true), bUnmaskUserSpecificWMIData);
                SendRequest("PublishConnector", connector, JsonRpcClient.UniqueRequestId);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Diffs the library's current devices against the last published set. Example: previous
        /// {A, B}, current {B, C}. oldDevices starts as {A, B}, and B is found and dropped, leaving
        /// {A}. newDevices becomes {B, C}, so A is revoked and both B and C are published. Every
        /// current device is republished, not only new ones.
        /// </summary>
        void OnDeviceAvailabilityChanged()
        {
            logger.MethodEnter();
            try
            {
                // Get the current device list
                MediaControls controls = MediaEngineLibrary.Instance.Endpoint.MediaControls;
                // A copy, so removing matched keys leaves the devices map intact for reconnects
                // until the swap at the end.
                Dictionary<Tuple<string, string>, Obrotro_HDXRTConnector_Device> oldDevices = new Dictionary<Tuple<string, string>, Obrotro_HDXRTConnector_Device>(devices);
                Dictionary<Tuple<string, string>, Obrotro_HDXRTConnector_Device> newDevices = new Dictionary<Tuple<string, string>, Obrotro_HDXRTConnector_Device>();
                // Walks video inputs, then audio inputs, then audio outputs.
                foreach (ReadOnlyCollection<Device> list in new[] { controls.AvailableVideoInputDevices, controls.AvailableAudioInputDevices, controls.AvailableAudioOutputDevices })
                {
                    foreach (Device device in list)
                    {
                        Obrotro_HDXRTConnector_Device wmiDevice = new Obrotro_HDXRTConnector_Device(device) { RTC_ClientID = ClientID };
                        Tuple<string, string> key = new Tuple<string, string>(wmiDevice.Device_Type, wmiDevice.Device_UniqueId);
                        if (devices.ContainsKey(key)) oldDevices.Remove(key);
                        // Add throws on a repeated key. The outer catch then ends the handler
                        // before any revoke or publish, and devices keeps its old contents.
                        newDevices.Add(key, wmiDevice);
                    }
                }

                // Revoke all devices that were removed
                foreach (var entry in oldDevices)
                {
                    // Revocation sends only the (type, unique id) key, while publishing sends the
                    // whole device object.
                    SendRequest("RevokeDevice", entry.Key, JsonRpcClient.UniqueRequestId);
                }

                // Publish all current devices
                foreach (var entry in newDevices)
                {
                    SendRequest("PublishDevice", entry.Value, JsonRpcClient.UniqueRequestId);
                }

                // Update the device list
                devices = newDevices;
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        void OnMediaCallCreated(MediaCall call)
        {
            logger.MethodEnter();
            try
            {
                Obrotro_HDXRTConnector_Call wmiCall = new Obrotro_HDXRTConnector_Call(call) { RTC_ClientID = ClientID };
                // Add throws on a CallID that is already tracked; the catch then skips the
                // publish, and the first object stays in the map.
                calls.Add(call.CallID, wmiCall);
                SendRequest("PublishCall", wmiCall, JsonRpcClient.UniqueRequestId);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        void OnMediaCallRemoved(MediaCall call)
        {
            logger.MethodEnter();
            try
            {
                // The guard keeps calls already revoked by UpdateStatus, or never stored, from
                // being revoked again.
                if (calls.ContainsKey(call.CallID))
                {
                    calls.Remove(call.CallID);
                    SendRequest("RevokeCall", call.CallID, JsonRpcClient.UniqueRequestId);
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Returns at once when no calls are tracked. Otherwise it refreshes each call object via
        /// UpdateCallInfo with the masking flag and republishes it. The per-entry try lets one
        /// failing call not stop the rest.
        /// </summary>
        void UpdateCallStatistics(object sender, EventArgs e)
        {
            if (calls.Count == 0) return;
            logger.MethodEnter();

            foreach (var entry in calls)
            {
                try
                {
                    Obrotro_HDXRTConnector_Call obj = entry.Value;
                    obj.UpdateCallInfo(bUnmaskUserSpecificWMIData);
                    SendRequest("PublishCall", obj, JsonRpcClient.UniqueRequestId);
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }
            }
        }

        void SendRequest(string method, object parameters, int id)
        {
            try
            {
                // Connects lazily before every send; after a drop, the next request reopens the
                // connection.
                if (!jsonRpcClient.IsConnected) jsonRpcClient.Connect();
                jsonRpcClient.Send(new JsonRpcRequest(method, parameters, id));
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so no caller ever learns that a request failed.
                logger.Error(e);
            }
        }

        void JsonRpcClient_OnResponse(JsonRpcClient sender, JsonRpcResponse response, JsonRpcRequest request)
        {
            try
            {
                // Each response is read as a bool only for logging; a false result is not acted
                // on.
                bool result = response.getResult<bool>();
                logger.Debug(String.Format("Method {0} succeeded with result = {1}", request.Method, result));
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Restores the connector and devices after a reconnect. Tracked calls are not resent here;
        /// the timer republishes them on its next tick.
        /// </summary>
        void JsonRpcClient_OnReconnect(JsonRpcClient sender)
        {
            logger.MethodEnter();
            SendRequest("PublishConnector", connector, JsonRpcClient.UniqueRequestId);
            foreach (var entry in devices) SendRequest("PublishDevice", entry.Value, JsonRpcClient.UniqueRequestId);
        }
    }
}
