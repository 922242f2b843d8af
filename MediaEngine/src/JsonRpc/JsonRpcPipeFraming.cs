using System;
using System.IO;
using System.IO.Pipes;

namespace MediaEngine.JsonRpc
{
  /// <summary>
  /// Mono runs pipes in byte mode only (no IsMessageComplete), so on Unix both ends frame each
  /// JSON-RPC message as its length (4 bytes, this machine's byte order) then its UTF-8 bytes.
  /// </summary>
  public static class JsonRpcPipeFraming
  {
    public static readonly bool IsUnix = Environment.OSVersion.Platform == PlatformID.Unix;

    /// <summary>
    /// One Write per message, as in message mode.
    /// </summary>
    public static void Write(PipeStream pipe, byte[] data)
    {
      byte[] frame = new byte[4 + data.Length];
      BitConverter.GetBytes(data.Length).CopyTo(frame, 0);
      data.CopyTo(frame, 4);
      pipe.Write(frame, 0, frame.Length);
    }

    /// <summary>
    /// Returns the next message, or null when the other end closed the pipe.
    /// </summary>
    public static byte[] Read(PipeStream pipe)
    {
      byte[] length = ReadExactly(pipe, 4);
      return length == null ? null : ReadExactly(pipe, BitConverter.ToInt32(length, 0));
    }

    /// <summary>
    /// Copies the next message to the stream; false when the other end closed the pipe.
    /// </summary>
    public static bool ReadTo(PipeStream pipe, Stream target)
    {
      byte[] message = Read(pipe);
      if (message != null)
        target.Write(message, 0, message.Length);
      return message != null;
    }

    private static byte[] ReadExactly(PipeStream pipe, int count)
    {
      byte[] data = new byte[count];
      for (int read = 0; read < count; )
      {
        int bytesRead = pipe.Read(data, read, count - read);
        if (bytesRead <= 0)
          return null;
        read += bytesRead;
      }
      return data;
    }
  }
}
