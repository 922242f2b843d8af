using System;

using MediaEngine;
using MediaEngine.Logging;
using MediaEngine.Model;

using SFB.MediaManagerEx;

namespace SFBConnector
{
	/// <summary>
	/// Adapts the client's media parameter to the engine: stores the incoming settings and keeps a
	/// derived engine mode used when updating a call.
	/// </summary>
	class MediaParameterExImpl : SFB.MediaManagerEx.IMediaParameterEx
	{
		/// <summary>
		/// Stays undefined until SetMediaParameters runs, so a call updated earlier receives the
		/// undefined mode.
		/// </summary>
		private DVMediaMode MediaMode = DVMediaMode.DVMM_INVALID;

		private static Logger logger = new Logger(typeof(MediaParameterExImpl));

		#region Properties

		public MM_EX_MEDIA_CONFIG Config { get; set; }

		public bool Disabled { get; set; }

		public uint Index { get; set; }

		public MM_EX_EXTENDED_MEDIA_TYPE Type { get; set; }

		public IMediaPropertyCollectionEx OptionalProperties
		{
			// Always null here, so this instance's own optional properties cannot be read back.
			get { /* Not accessible from the COM wrapper.*/ return null; }
			set { /* Not accessible from the COM wrapper.*/ throw new NotSupportedException(); }
		}

		public IMediaCollectionEx Attributes { get; set; }
		#endregion Properties

		public void SetMediaParameters(IMediaParameterEx mediaParam)
		{
			logger.Debug("SetMediaParameters Index: " + mediaParam.Index.ToString() + ", Type: " + mediaParam.Type.ToString() + ", Config: " + mediaParam.Config.ToString() + ", Disabled: " + mediaParam.Disabled.ToString());
			Disabled = mediaParam.Disabled;
			Index = mediaParam.Index;
			Type = mediaParam.Type;
			Config = mediaParam.Config;
			// Any config other than no-media, receive or send, including bidirectional, maps to
			// send and receive.
			if (Config == MM_EX_MEDIA_CONFIG.MM_EX_MC_NO_ACTIVE_MEDIA)
				MediaMode = DVMediaMode.DVMM_INVALID;
			else if (Config == MM_EX_MEDIA_CONFIG.MM_EX_MC_RECEIVE_FROM_PEER)
				MediaMode = DVMediaMode.DVMM_RECVONLY;
			else if (Config == MM_EX_MEDIA_CONFIG.MM_EX_MC_SEND_TO_PEER)
				MediaMode = DVMediaMode.DVMM_SENDONLY;
			else
				MediaMode = DVMediaMode.DVMM_SENDRECV;

			// The collection is read with indices 1 through Count, so index 0 is never used; a
			// parameter may come without optional properties (this class's own have none).
			for (int i = 1; mediaParam.OptionalProperties != null && i <= mediaParam.OptionalProperties.Count; i++)
			{
				IMediaPropertyEx property = (IMediaPropertyEx)mediaParam.OptionalProperties[i];
				var id = property.Id;
			}
		}

		/// <summary>
		/// Konvertáló metódus a MediaEngine és a méreteink szerint a cél paramétert beállító MediaParameterEx közt.
		/// </summary>
		/// <param name="mediaCall">A frissítendő MediaCall</param>
		internal void UpdateMediaCall(ref MediaCall mediaCall)
		{
			if (mediaCall != null)
			{
				// Types other than audio and main video leave the call unchanged.
				if (this.Type == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_AUDIO)
				{
					mediaCall.SetAllowedAudioMode(MediaMode);
				}
				else if (this.Type == MM_EX_EXTENDED_MEDIA_TYPE.MM_EX_EMT_MAINVIDEO)
				{
					// Video is allowed or blocked from Disabled before the direction is applied,
					// whatever the config.
					if (Disabled)
						mediaCall.SetAllowVideo(false);
					else
						mediaCall.SetAllowVideo(true);

					mediaCall.SetAllowedVideoMode(MediaMode);
				}
			}
		}

		/// <summary>
		/// Konvertáló metódús a MediaEngine és a méreteink szerint a cél paramétert beállító MediaParameterEx közt.
		/// </summary>
		/// <param name="mode">Forrás konfiguráció.</param>
		/// <returns>A cél paraméter.</returns>
		internal static MM_EX_MEDIA_CONFIG DVMediaModeToMediaConfig(DVMediaMode mode)
		{
			// Only exact single values match; a combined mode such as RECVONLY | SENDONLY falls
			// through to no active media.
			if (mode == DVMediaMode.DVMM_SENDRECV)
				return MM_EX_MEDIA_CONFIG.MM_EX_MC_BIDIRECTIONAL;
			else if (mode == DVMediaMode.DVMM_RECVONLY)
				return MM_EX_MEDIA_CONFIG.MM_EX_MC_RECEIVE_FROM_PEER;
			else if (mode == DVMediaMode.DVMM_SENDONLY)
				return MM_EX_MEDIA_CONFIG.MM_EX_MC_SEND_TO_PEER;
			else
				return MM_EX_MEDIA_CONFIG.MM_EX_MC_NO_ACTIVE_MEDIA;
		}
	}
}
