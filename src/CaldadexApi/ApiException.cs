/*
 * Exception that carries only a message and adds nothing to the base Exception.
 */
using System;

namespace WeltaRel.CaldadexApi
{
    class ApiException : Exception
    {
        public ApiException(string message) : base(message)
        {
        }
    }
}
