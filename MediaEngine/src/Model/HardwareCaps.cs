/*
 * Holds terminal details that the engine pushes as notifications, and offers one query. The
 * system-environment notification fills TerminalSystemEnvironment and QoeXmlEndpointLine, and the
 * program-information notification fills TerminalProgramInformation. Each value is null until its
 * notification arrives and is overwritten by the next one. GetDevicesInformation asks the engine
 * and passes the reply string to onSuccess without storing it.
 */
using System;
using MediaEngine.RMEP;

namespace MediaEngine.Model
{
    /// <summary>
    /// The terminal's hardware capabilities as the engine reports them, including the QoE XML line
    /// that describes the endpoint in call quality reports.
    /// </summary>
    public class HardwareCaps : RmepObject
    {
        public HardwareCaps(MediaEngineLibrary owner)
        {
            Owner = owner;
        }

        internal void OnCreated()
        {
        }

        internal void OnRemoved()
        {
            RemoveFromGlobalRegistries();
        }

        public MediaEngineLibrary Owner { get; internal set; }

        public string TerminalSystemEnvironment { get; internal set; }

        public string TerminalProgramInformation { get; internal set; }

        /// <summary>
        /// Comes with the terminal's system environment; null until the engine has sent it.
        /// </summary>
        public string QoeXmlEndpointLine { get; internal set; }

        public delegate void GetDevicesInformationSuccessHandler(RmepObject sender, string result);
        public void GetDevicesInformation(GetDevicesInformationSuccessHandler onSuccess = null, ErrorHandler onError = null)
        {
            SendRequestGetResultInternal(new HardwareCapsMethods.GetDevicesInformation(), (sender, reply) =>
            {
                // The reply is cast to GetDevicesInformationReply, and onSuccess receives this
                // object as its sender rather than the callback's own sender.
                var result = ((HardwareCapsMethods.GetDevicesInformationReply)reply).GetDevicesInformation;
                if (onSuccess != null)
                    onSuccess(this, result);
            }, onError);
        }

        [RmepNotificationHandler(notificationType = typeof(Model.TerminalSystemEnvironment))]
        internal bool OnTerminalSystemEnvironmentInternalHandler(Object notification)
        {
            var n = (Model.TerminalSystemEnvironment)notification;
            TerminalSystemEnvironment = n.systemEnvironment;
            // Both values come from one notification and are assigned together, so a later
            // notification replaces the QoE line even when it carries none.
            QoeXmlEndpointLine = n.qoeEndpointLine;
            return true;
        }

        [RmepNotificationHandler(notificationType = typeof(Model.TerminalProgramInformation))]
        internal bool OnTerminalProgramInformationInternalHandler(Object notification)
        {
            // Returning true marks the notification as handled by this object.
            TerminalProgramInformation = ((Model.TerminalProgramInformation)notification).programInformation;
            return true;
        }
    }
}
