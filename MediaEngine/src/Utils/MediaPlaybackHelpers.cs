/*
 * Turns a file into a media source the engine can play, and builds or removes playbacks over such
 * sources. GetMediaSource hashes the file with SHA-1 and looks up a source keyed by that hash and
 * the path. When the lookup throws KeyNotFoundException, it asks the manager to create one, starts
 * the transcoder executable next to the running assembly, and feeds its JSON output into the
 * source, object by object, on a separate thread. GetMediaPlayback creates a playback and attaches
 * a source and devices, while RemoveMediaPlayback hands removal to the manager. Results arrive
 * through optional callbacks, and the static version set by SetMediaEngineVersion shapes only
 * transcoder launches made after it is set.
 */
using Newtonsoft.Json;
using MediaEngine.Model;
using MediaEngine.RMEP;
using MediaEngine.Logging;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System;
using System.Collections.Generic;

namespace MediaEngine.Utils
{
    public class MediaPlaybackHelpers
    {
        /// <summary>
        /// One logger shared by every call; all diagnostics below go through it.
        /// </summary>
        private static Logger logger = new MediaEngine.Logging.Logger(typeof(MediaPlaybackHelpers), null);
        //by default, the media file contains a media stream of version 2.0
        private static Version MediaEngineVersion = new Version("2.0");
        /// <summary>
        /// Only Major and Minor are passed on, so 2.1.5 reaches the transcoder as "2.1";
        /// transcoders already started are not affected.
        /// </summary>
        public static void SetMediaEngineVersion(Version ver)
        {
            MediaEngineVersion = ver;
        }
        public delegate void GetMediaSourceSuccessHandler(MediaSource result);
        public delegate void GetMediaSourceErrorHandler();
        /// <summary>
        /// When a source for the file already exists, onSuccess runs before this method returns;
        /// otherwise it runs from the creation callback, after the transcoder has been started.
        /// onError runs when the file can't be read, when creation fails or yields null, or when
        /// the lookup throws anything but KeyNotFoundException.
        /// </summary>
        public static void GetMediaSource(
            String filename,
            MediaEngineLibrary mediaEngine,
            GetMediaSourceSuccessHandler onSuccess = null,
            GetMediaSourceErrorHandler onError = null
            )
        {
            SHA1 sha1 = SHA1.Create();
            String hash = "";

            // If the file cannot be read, onError fires and the method returns without a lookup.
            try
            {
                using (FileStream stream = File.OpenRead(filename))
                {
                    // BitConverter's hex text has dash separators; removing them and lowering the
                    // case leaves 40 lowercase hex characters.
                    hash = BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", "").ToLower();
                }
            }
            catch (Exception e)
            {
                logger.Debug("Error reading file: \"" + filename + "\"");
                logger.Debug("Exception: " + e.ToString());
                if (onError != null)
                {
                    onError();
                }
                return;
            }
            logger.Debug("Input file: " + filename + ", SHA1: " + hash);

            try
            {
                // The key pairs the content hash with the path as given. Only KeyNotFoundException
                // leads to creation below; any other failure lands in the final catch.
                MediaSource result = mediaEngine.Endpoint.MediaSourceManager.FindItem(new Tuple<string, string>(hash, filename));
                if (onSuccess != null)
                {
                    onSuccess(result);
                }
            }
            catch (KeyNotFoundException keyNotFound)
            {
                //May not throw, just does not exist
                mediaEngine.Endpoint.MediaSourceManager.CreateMediaSource(hash, filename,
                (RmepObject obj, MediaSource result) =>
                {
                    // A null result reports onError and returns before the transcoder is started.
                    if (result == null)
                    {
                        if (onError != null)
                        {
                            onError();
                        }
                        return;
                    }

                    string exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                    // The same value is passed to the transcoder and, halved, paces how fast
                    // frames are posted below.
                    int frameDuration = 60;
                    Process p = new Process();
                    p.StartInfo.FileName = exeDir + "\\AudioTranscoder.exe";
                    // For song.wav and version 2.0 the arguments read /InFile "song.wav"
                    // /FrameDuration 60 /MediaEngineVersion 2.0; the quotes keep a path with
                    // spaces as one argument.
                    p.StartInfo.Arguments = "/InFile \"" + filename + "\" /FrameDuration " + frameDuration + " /MediaEngineVersion " +
                                MediaEngineVersion.Major + "." + MediaEngineVersion.Minor;
                    logger.Debug("Starting " + exeDir + "\\AudioTranscoder with input file: " + filename + " with arguments: " + p.StartInfo.Arguments);
                    // Shell execution must be off for standard output to be redirected, and the
                    // redirected stream is what the reader below consumes.
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start(); // AudioTranscoder.exe must be present in the application path


                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Formatting = Formatting.Indented;
                    // Each Deserialize call reads just one object, so the content that follows it
                    // must not be treated as an error.
                    serializer.CheckAdditionalContent = false;
                    // With TypeNameHandling.Auto, type names carried in the JSON are mapped to
                    // types through this binder; that is what lets the checks below tell metadata,
                    // frame and end objects apart.
                    serializer.Binder = new MediaSourceStreamingBinder();
                    serializer.TypeNameHandling = TypeNameHandling.Auto;

                    var reader = new JsonTextReader(p.StandardOutput);
                    // The transcoder writes a sequence of top-level JSON objects, and without this
                    // flag the reader would not accept anything after the first one.
                    reader.SupportMultipleContent = true;

                    // Reading runs off the calling thread so the method can report success while
                    // the transcoder is still producing output. A thread created this way is a
                    // foreground thread, so it keeps the process alive until the output ends.
                    new Thread(delegate()
                    {

                        // Process each object in the audiotranscoder output
                        try
                        {
                            // Read moves to the next token and Deserialize consumes the whole
                            // object that starts there; objects of any type not matched below are
                            // dropped.
                            while (reader.Read())
                            {
                                var t = serializer.Deserialize(reader);
                                if (t is MediaEngine.Model.MediaSourceMethods.StreamingMetadata)
                                {
                                    MediaEngine.Model.MediaSourceMethods.StreamingMetadata metaData = (MediaEngine.Model.MediaSourceMethods.StreamingMetadata)t;

                                    // AudioFiles on playback needs to be called on a CallDispatcher thread
                                    CallDispatcher.Default.AsyncInvoke(delegate()
                                    {
                                        result.StreamingMetadata(metaData.codec, metaData.frameDuration, null, null);
                                    });
                                }
                                else if (t is MediaEngine.Model.MediaSourceMethods.StreamingFrame)
                                {
                                    MediaEngine.Model.MediaSourceMethods.StreamingFrame frameData = (MediaEngine.Model.MediaSourceMethods.StreamingFrame)t;

                                    // AudioFiles on playback needs to be called on a CallDispatcher thread
                                    CallDispatcher.Default.AsyncInvoke(delegate()
                                    {
                                        result.StreamingFrame(frameData.length, frameData.payload, frameData.frameTime, frameData.frameCreationTime, null, null);
                                    });
                                    // With frameDuration 60 this waits 30 ms after posting each
                                    // frame; metadata and end objects are posted without a pause.
                                    Thread.Sleep(frameDuration / 2);
                                }
                                else if (t is MediaEngine.Model.MediaSourceMethods.StreamingEnd)
                                {

                                    // AudioFiles on playback needs to be called on a CallDispatcher thread
                                    CallDispatcher.Default.AsyncInvoke(delegate()
                                    {
                                        result.StreamingEnd(null, null);
                                    });
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any read or deserialization error ends the loop, and the process is
                            // still waited on below.
                            logger.Error("Error reading AudioTranscoder output: ", ex);
                        }
                        // Reached once output ends or fails, so the thread finishes only after the
                        // transcoder exits.
                        p.WaitForExit();
                        logger.Debug("AudioTranscoder finished.");
                    }).Start();
                    // Runs right after the reader thread starts, so the caller receives the source
                    // while frames may still be arriving.
                    if (onSuccess != null)
                    {
                        onSuccess(result);
                    }
                }, delegate(RmepObject obj1, RmepError err, object errInfo)
                {
                    logger.Error("Failed to create MediaSource.");
                    if (onError != null)
                    {
                        onError();
                    }
                });
            }
            catch (System.Exception ex)
            {
                // Covers lookup failures other than a missing key, and exceptions thrown while
                // requesting creation.
                logger.Error("Exception caught: ", ex);
                if (onError != null)
                {
                    onError();
                }
            }
        }

        public delegate void GetMediaPlaybackSuccessHandler(MediaPlayback result);
        public delegate void GetMediaPlaybackErrorHandler();
        /// <summary>
        /// Builds a playback for one source and a list of devices. Once the manager reports
        /// creation, the source is set and each device is added in list order. These calls pass
        /// null handlers, so their outcome is not observed before onSuccess. An empty list adds
        /// nothing and still succeeds; devices must not be null, since it is enumerated inside the
        /// callback.
        /// </summary>
        public static void GetMediaPlayback(
            MediaSource mediaSource,
            System.Collections.Generic.List<Device> devices,
            MediaEngineLibrary mediaEngine,
            GetMediaPlaybackSuccessHandler onSuccess = null,
            GetMediaPlaybackErrorHandler onError = null
            )
        {
            mediaEngine.Endpoint.MediaPlaybackManager.CreateMediaPlayback(
                (RmepObject obj1, MediaPlayback mediaPlayback) =>
                {
                    logger.Debug("MediaPlayback created. (ID: " + mediaPlayback.ID + ")");
                    mediaPlayback.SetMediaSource(mediaSource, null, null);
                    foreach (var device in devices)
                    {
                        mediaPlayback.AddPlaybackDevice(device, null, null);
                        logger.Debug("Added device to MediaPlayback. (" + device.Name + ")");
                    }
                    if (onSuccess != null)
                    {
                        onSuccess(mediaPlayback);
                    }
                },
                (RmepObject obj1, RmepError err, object errInfo) =>
                {
                    logger.Error("Failed to create MediaPlayback.");
                    if (onError != null)
                    {
                        onError();
                    }
                }
            );
        }

        public delegate void GenericSuccessHandler();
        public delegate void GenericErrorHandler();
        /// <summary>
        /// Hands removal to the manager and reduces the outcome to one of two argument-less
        /// callbacks; the error details are discarded.
        /// </summary>
        public static void RemoveMediaPlayback(
            MediaPlayback mediaPlayback,
            MediaEngineLibrary mediaEngine,
            GenericSuccessHandler onSuccess = null,
            GenericErrorHandler onError = null
            )
        {
                mediaEngine.Endpoint.MediaPlaybackManager.RemoveMediaPlayback(mediaPlayback,
                 (RmepObject obj) =>
                {
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                },
                 (RmepObject obj, RmepError err, object errInfo) =>
                {
                    if (onError != null)
                    {
                        onError();
                    }
                });
        }
    }
}
