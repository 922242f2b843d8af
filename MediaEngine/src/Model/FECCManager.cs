/*
 * Gives a call its far-end camera control interface: every request method builds a message tagged
 * with the owning call's CallID and passes it to the inherited send helpers. Two settings, the
 * preset count and the default video source, are cached in fields. Their public Set methods write
 * the cache and then send a request, while the internal property setters change only the cache.
 * The capability, source-list and source-name queries go through SendRequestGetResultInternal,
 * read one field from a typed reply and hand it to an optional callback. Owner must be set before
 * any request, since each request method reads Owner.CallID.
 */
using System.Collections.Generic;
using MediaEngine.RMEP;
using MediaEngine.Model.FECCManagerMethods;

namespace MediaEngine.Model {
  public class FECCManager : RmepObject {
    /// <summary>
    /// Cached preset count; both SetPresetsNum and the internal PresetsNum setter write it, and
    /// only SetPresetsNum also sends a request.
    /// </summary>
    private byte _presetsNum;
    private byte _defaultVideoSourceID;

    public FECCManager(Call owner)
    {
      // Owner is the only source of the CallID stamped on every outgoing request, so a null owner
      // would make each request method throw when it reads Owner.CallID.
      Owner = owner;
    }

    internal void OnCreated()
    {
    }

    internal void OnRemoved()
    {
      RemoveFromGlobalRegistries();
    }

    public Call Owner { get; internal set; }

    public byte PresetsNum {
      get { return _presetsNum; }
      // Updates the cache without sending anything, unlike SetPresetsNum, so it can record a value
      // that is already in effect.
      internal set {
        _presetsNum = value;
      }
    }

    public void SetPresetsNum(byte value, SuccessHandler onSuccess=null, ErrorHandler onError=null)
    {
      // The cache is written before the request is sent, so PresetsNum already returns the new
      // value while the request is pending, and this method does not restore the old value if
      // onError fires.
      _presetsNum = value;

      SendRequest(
        new SetPresetsNum()
        {
          CallID = Owner.CallID,
          PresetsNum = value
        },
        onSuccess, onError
      );
    }

    public byte DefaultVideoSourceID {
      get { return _defaultVideoSourceID; }
      internal set {
        _defaultVideoSourceID = value;
      }
    }

    public void SetDefaultVideoSourceID(byte value, SuccessHandler onSuccess=null, ErrorHandler onError=null)
    {
      // Same order as SetPresetsNum: the cached ID changes first and stays changed whatever the
      // request's outcome.
      _defaultVideoSourceID = value;

      SendRequest(
        new SetDefaultVideoSourceID()
        {
          CallID = Owner.CallID,
          DefaultVideoSourceID = value
        },
        onSuccess, onError
      );
    }

    /// <summary>
    /// Receives the manager itself as sender, because the reply lambda passes this rather than the
    /// sender it was given.
    /// </summary>
    public delegate void IsPanSupportedSuccessHandler(RmepObject sender, bool result);

    public void IsPanSupported(byte VideoSourceID, IsPanSupportedSuccessHandler onSuccess = null, ErrorHandler onError = null)
    {
      var request = new IsPanSupported
      {
        CallID = Owner.CallID,
        VideoSourceID = VideoSourceID,
      };

      // The lambda adapts the untyped reply to a bool callback, and onError is forwarded
      // unchanged.
      SendRequestGetResultInternal(request, 
        (RmepObject sender, object reply) => {
          // The cast expects an IsPanSupportedReply; a reply of any other type would throw
          // InvalidCastException inside this callback.
          var msgReply = (IsPanSupportedReply)reply;
          bool Result = msgReply.IsPanSupported;

          // With no onSuccess the request is still sent and answered, but the result is dropped.
          if (onSuccess != null)
          {
            onSuccess(this, Result);
          };
        },
        onError
      );
    }

    public delegate void IsTiltSupportedSuccessHandler(RmepObject sender, bool result);

    /// <summary>
    /// Same request and reply pattern as IsPanSupported; only the message and reply types differ,
    /// which also holds for the zoom, focus, motion-video and SI resolution queries below.
    /// </summary>
    public void IsTiltSupported(byte VideoSourceID, IsTiltSupportedSuccessHandler onSuccess = null, ErrorHandler onError = null)
    {
      var request = new IsTiltSupported
      {
        CallID = Owner.CallID,
        VideoSourceID = VideoSourceID,
      };

      SendRequestGetResultInternal(request, 
        (RmepObject sender, object reply) => {
          var msgReply = (IsTiltSupportedReply)reply;
          bool Result = msgReply.IsTiltSupported;

          if (onSuccess != null)
          {
            onSuccess(this, Result);
          };
        },
        onError
      );
    }

    public delegate void IsZoomSupportedSuccessHandler(RmepObject sender, bool result);

    public void IsZoomSupported(byte VideoSourceID, IsZoomSupportedSuccessHandler onSuccess = null, ErrorHandler onError = null)
    {
      var request = new IsZoomSupported
      {
        CallID = Owner.CallID,
        VideoSourceID = VideoSourceID,
      };

      SendRequestGetResultInternal(request, 
        (RmepObject sender, object reply) => {
          var msgReply = (IsZoomSupportedReply)reply;
          bool Result = msgReply.IsZoomSupported;

          if (onSuccess != null)
          {
            onSuccess(this, Result);
          };
        },
        onError
      );
    }

    public delegate void IsFocusSupportedSuccessHandler(RmepObject sender, bool result);

    public void IsFocusSupported(byte VideoSourceID, IsFocusSupportedSuccessHandler onSuccess = null, ErrorHandler onError = null)
    {
      var request = new IsFocusSupported
      {
        CallID = Owner.CallID,
        VideoSourceID = VideoSourceID,
      };

      SendRequestGetResultInternal(request, 
        (RmepObject sender, object reply) => {
          var msgReply = (IsFocusSupportedReply)reply;
          bool Result = msgReply.IsFocusSupported;

          if (onSuccess != null)
          {
            onSuccess(this, Result);
          };
        },
        onError
      );
    }

    public delegate void IsMotionVideoSupportedSuccessHandler(RmepObject sender, bool result);

    public void IsMotionVideoSupported(byte VideoSourceID, IsMotionVideoSupportedSuccessHandler onSuccess = null, ErrorHandler onError = null)
    {
      var request = new IsMotionVideoSupported
      {
        CallID = Owner.CallID,
        VideoSourceID = VideoSourceID,
      };

      SendRequestGetResultInternal(request, 
        (RmepObject sender, object reply) => {
          var msgReply = (IsMotionVideoSupportedReply)reply;
          bool Result = msgReply.IsMotionVideoSupported;

          if (onSuccess != null)
          {
            onSuccess(this, Result);
          };
        },
        onError
      );
    }

    public delegate void IsNormalResolutionSISupportedSuccessHandler(RmepObject sender, bool result);

    public void IsNormalResolutionSISupported(byte VideoSourceID, IsNormalResolutionSISupportedSuccessHandler onSuccess = null, ErrorHandler onError = null)
    {
      var request = new IsNormalResolutionSISupported
      {
        CallID = Owner.CallID,
        VideoSourceID = VideoSourceID,
      };

      SendRequestGetResultInternal(request, 
        (RmepObject sender, object reply) => {
          var msgReply = (IsNormalResolutionSISupportedReply)reply;
          bool Result = msgReply.IsNormalResolutionSISupported;

          if (onSuccess != null)
          {
            onSuccess(this, Result);
          };
        },
        onError
      );
    }

    public delegate void IsDoubleResolutionSISupportedSuccessHandler(RmepObject sender, bool result);

    public void IsDoubleResolutionSISupported(byte VideoSourceID, IsDoubleResolutionSISupportedSuccessHandler onSuccess = null, ErrorHandler onError = null)
    {
      var request = new IsDoubleResolutionSISupported
      {
        CallID = Owner.CallID,
        VideoSourceID = VideoSourceID,
      };

      SendRequestGetResultInternal(request, 
        (RmepObject sender, object reply) => {
          var msgReply = (IsDoubleResolutionSISupportedReply)reply;
          bool Result = msgReply.IsDoubleResolutionSISupported;

          if (onSuccess != null)
          {
            onSuccess(this, Result);
          };
        },
        onError
      );
    }

    /// <summary>
    /// command and timeOut are forwarded as given, with no range check or conversion in this
    /// method.
    /// </summary>
    public void SendCommandPTZF(byte command, int timeOut, SuccessHandler onSuccess=null, ErrorHandler onError=null)
    {
      SendRequest(
        new SendCommandPTZF()
        {
          CallID = Owner.CallID,
          command = command,
          timeOut = timeOut
        },
        onSuccess, onError
      );
    }

    /// <summary>
    /// Starts a command that continues until a matching stop. The manager keeps no record of
    /// started commands, so sending SendCommandPTZFStop later is left to the caller.
    /// </summary>
    public void SendCommandPTZFStart(byte command, SuccessHandler onSuccess=null, ErrorHandler onError=null)
    {
      SendRequest(
        new SendCommandPTZFStart()
        {
          CallID = Owner.CallID,
          command = command
        },
        onSuccess, onError
      );
    }

    public void SendCommandPTZFStop(byte command, SuccessHandler onSuccess=null, ErrorHandler onError=null)
    {
      SendRequest(
        new SendCommandPTZFStop()
        {
          CallID = Owner.CallID,
          command = command
        },
        onSuccess, onError
      );
    }

    /// <summary>
    /// Only the chosen source and mode go into the request; DefaultVideoSourceID and its cached
    /// field are neither read nor changed here.
    /// </summary>
    public void SendCommandSelectVideoSource(byte VideoSourceID, DVFECCVideoMode mode, SuccessHandler onSuccess=null, ErrorHandler onError=null)
    {
      SendRequest(
        new SendCommandSelectVideoSource()
        {
          CallID = Owner.CallID,
          VideoSourceID = VideoSourceID,
          mode = mode
        },
        onSuccess, onError
      );
    }

    /// <summary>
    /// presetNumber is not checked against PresetsNum here, so any byte value is sent as given.
    /// </summary>
    public void SendCommandStorePreset(byte presetNumber, SuccessHandler onSuccess=null, ErrorHandler onError=null)
    {
      SendRequest(
        new SendCommandStorePreset()
        {
          CallID = Owner.CallID,
          presetNumber = presetNumber
        },
        onSuccess, onError
      );
    }

    /// <summary>
    /// Like SendCommandStorePreset, it applies no range check against PresetsNum before sending.
    /// </summary>
    public void SendCommandActivatePreset(byte presetNumber, SuccessHandler onSuccess=null, ErrorHandler onError=null)
    {
      SendRequest(
        new SendCommandActivatePreset()
        {
          CallID = Owner.CallID,
          presetNumber = presetNumber
        },
        onSuccess, onError
      );
    }

    public delegate void GetVideoSourceIDsSuccessHandler(RmepObject sender, List<byte> result);

    /// <summary>
    /// The request carries only the call's ID; it asks for every source ID the far end reports.
    /// </summary>
    public void GetVideoSourceIDs(GetVideoSourceIDsSuccessHandler onSuccess = null, ErrorHandler onError = null)
    {
      var request = new GetVideoSourceIDs
      {
        CallID = Owner.CallID,
      };

      // Unlike the per-source queries, this request has no VideoSourceID, so one reply covers all
      // sources of the call.
      SendRequestGetResultInternal(request, 
        (RmepObject sender, object reply) => {
          var msgReply = (GetVideoSourceIDsReply)reply;
          // The list is handed to the callback by reference, exactly as the reply holds it.
          List<byte> Result = msgReply.GetVideoSourceIDs;

          if (onSuccess != null)
          {
            onSuccess(this, Result);
          };
        },
        onError
      );
    }

    public delegate void VideoSourceNameSuccessHandler(RmepObject sender, string result);

    /// <summary>
    /// The IDs this takes can come from GetVideoSourceIDs, since both requests are scoped to the
    /// same call through Owner.CallID.
    /// </summary>
    public void VideoSourceName(byte VideoSourceID, VideoSourceNameSuccessHandler onSuccess = null, ErrorHandler onError = null)
    {
      var request = new VideoSourceName
      {
        CallID = Owner.CallID,
        VideoSourceID = VideoSourceID,
      };

      SendRequestGetResultInternal(request, 
        (RmepObject sender, object reply) => {
          var msgReply = (VideoSourceNameReply)reply;
          // The string is passed on exactly as the reply holds it, with no trimming or null check
          // in this method.
          string Result = msgReply.VideoSourceName;

          if (onSuccess != null)
          {
            onSuccess(this, Result);
          };
        },
        onError
      );
    }
  }
}
