/*
 * Exception for a missing resource; keeps the resource and builds a message ending with it, which
 * the overridden Message returns.
 */
using System;

namespace WeltaRel.CaldadexApi.Errors
{
    internal class HttpNotFoundException : Exception
    {
        private readonly string _resource;
        private readonly string _message;

        public HttpNotFoundException(string resource)
        {
            this._resource = resource;
            this._message = "O seguinte recurso não pode ser encontrado: " + resource;
        }

        public string Resource => this._resource;

        public override string Message => this._message;
    }
}
