/*
 * Exception for other HTTP failures; the caller supplies the whole message.
 */
using System;

namespace WeltaRel.CaldadexApi.Errors
{
    internal class HttpGenericException : Exception
    {
        public HttpGenericException(string message) : base(message)
        {
        }
    }
}
