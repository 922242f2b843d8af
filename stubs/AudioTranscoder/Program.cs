// Replacement for the external AudioTranscoder.exe, which the library's MediaPlaybackHelpers starts
// from the folder of MediaEngine.dll to stream an audio file into an engine media source. It is
// outside code and not here; this plain replacement takes a WAV file of 16-bit PCM (any rate, any
// channel count) and passes the samples through uncoded as L16 (codec "L16/<rate>/<channels>").
//
// Usage: AudioTranscoder.exe /InFile "<file>" /FrameDuration <ms> /MediaEngineVersion <major.minor>
// It writes to standard output, one after another, the JSON objects MediaPlaybackHelpers reads
// (type names as MediaSourceStreamingBinder maps them): a streamMetadata {codec, frameDuration},
// one frameData {length, payload (the frame's bytes in base64), frameTime (ms from the start of the
// audio), frameCreationTime (ms since the transcoder started)} per FrameDuration ms of audio (the
// last frame may be shorter), and an endOfStream. Every stream version this library knows (2.x)
// carries the same objects, so the version is only checked. A file it cannot read or decode ends it
// with a message on standard error and exit code 1, before any output.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace AudioTranscoder
{
    static class Program
    {
        static int Main(string[] args)
        {
            string inFile = null;
            int frameDuration = 0;
            Version version = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "/InFile") inFile = args[i + 1];
                else if (args[i] == "/FrameDuration") frameDuration = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                else if (args[i] == "/MediaEngineVersion") version = new Version(args[i + 1]);
            }
            if (inFile == null || frameDuration <= 0 || version == null || version.Major != 2)
            {
                Console.Error.WriteLine("Usage: AudioTranscoder.exe /InFile <file> /FrameDuration <ms> /MediaEngineVersion 2.<minor>");
                return 2;
            }

            byte[] samples;
            int rate, channels;
            try
            {
                samples = ReadWave(inFile, out rate, out channels);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Cannot read " + inFile + ": " + e.Message);
                return 1;
            }

            Stopwatch clock = Stopwatch.StartNew();
            TextWriter output = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false));
            output.WriteLine("{{\"$type\":\"streamMetadata\",\"codec\":\"L16/{0}/{1}\",\"frameDuration\":{2}}}", rate, channels, frameDuration);
            int frameBytes = Math.Max(1, rate * frameDuration / 1000) * channels * 2;
            for (int offset = 0, frame = 0; offset < samples.Length; offset += frameBytes, frame++)
            {
                int length = Math.Min(frameBytes, samples.Length - offset);
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{{\"$type\":\"frameData\",\"length\":{0},\"payload\":\"{1}\",\"frameTime\":{2},\"frameCreationTime\":{3}}}",
                    length, Convert.ToBase64String(samples, offset, length), (double)frame * frameDuration, clock.Elapsed.TotalMilliseconds));
            }
            output.WriteLine("{\"$type\":\"endOfStream\"}");
            output.Flush();
            return 0;
        }

        /// <summary>
        /// The sample bytes of a RIFF WAVE file of 16-bit PCM (format 1), little-endian as stored.
        /// </summary>
        static byte[] ReadWave(string file, out int rate, out int channels)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                string riff = Encoding.ASCII.GetString(reader.ReadBytes(4));
                reader.ReadInt32();
                if (riff != "RIFF" || Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                    throw new InvalidDataException("not a RIFF WAVE file");
                rate = channels = 0;
                while (true)
                {
                    string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    if (chunk == "fmt ")
                    {
                        byte[] format = reader.ReadBytes(size + (size & 1));
                        if (BitConverter.ToInt16(format, 0) != 1 || BitConverter.ToInt16(format, 14) != 16)
                            throw new InvalidDataException("not 16-bit PCM");
                        channels = BitConverter.ToInt16(format, 2);
                        rate = BitConverter.ToInt32(format, 4);
                    }
                    else if (chunk == "data")
                    {
                        if (rate == 0)
                            throw new InvalidDataException("data before its format");
                        byte[] data = reader.ReadBytes(size);
                        return data.Length == size ? data : throw new EndOfStreamException("data chunk cut short");
                    }
                    else
                        reader.ReadBytes(size + (size & 1));
                }
            }
        }
    }
}
