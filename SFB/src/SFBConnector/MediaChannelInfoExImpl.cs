/*
 * Holds the settings of one media channel as plain settable properties. SetMediaParameters logs
 * the incoming parameter, then copies its disabled flag, index, type and config. It also sets DTMF
 * config to bidirectional whatever the input holds. State and VideoSubscriptionSupported are
 * untouched by it and change only by direct assignment.
 */
namespace SFBConnector
{
    using MediaEngine.Logging;
    using MediaEngine.Model;
    using MediaEngine.RMEP;
    using SFB.MediaManagerEx;
    using System;

    /// <summary>The wrapper of IMediaChannelInfoEx, a channel sub-property for the IMediaChannelEx property container.</summary>
    internal class MediaChannelInfoExImpl : IMediaChannelInfoEx
    {
        private static Logger logger = new Logger(typeof(MediaChannelInfoExImpl));

        public bool Disabled { get; set; }

        public SFB.MediaManagerEx.MM_EX_MEDIA_CONFIG DtmfConfig { get; set; }

        public uint Index { get; set; }

        public SFB.MediaManagerEx.MM_EX_MEDIA_CONFIG MediaConfig { get; set; }

        public SFB.MediaManagerEx.MM_EX_EXTENDED_MEDIA_TYPE MediaType { get; set; }

        public SFB.MediaManagerEx.MM_EX_CHANNEL_STATE State { get; set; }

        public bool VideoSubscriptionSupported { get; set; }

        public void SetMediaParameters(IMediaParameterEx mediaParameter)
        {
            // The parameter is read before any property is assigned, so a null argument throws
            // here and leaves every property unchanged.
            logger.Debug("SetMediaParameters Index: " + mediaParameter.Index + ", Type: " + mediaParameter.Type + ", Config: " + mediaParameter.Config + ", Disabled: " + mediaParameter.Disabled);

            Disabled = mediaParameter.Disabled;
            Index = mediaParameter.Index;
            MediaType = mediaParameter.Type;
            MediaConfig = mediaParameter.Config;
            DtmfConfig = MM_EX_MEDIA_CONFIG.MM_EX_MC_BIDIRECTIONAL;
        }
    }
}
