/*
 * Exception that carries a numeric error code, appended to its message as "(Error=N)" and exposed
 * as lastError.
 */
using System;
using MediaEngine.JsonRpc;

namespace MediaEngine.Obrotro
{
  public class WFAPIException : Exception
  {
    public int lastError { get; private set; }

    public WFAPIException(string message, int lastError)
      : base(message + "(Error=" + lastError + ")")
    {
      this.lastError = lastError;
    }
  }
}
