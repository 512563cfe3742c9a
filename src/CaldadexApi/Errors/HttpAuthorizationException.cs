/*
 * Exception for a refused action; keeps the HTTP method and resource so callers can read them
 * back.
 */
using System;

namespace WeltaRel.CaldadexApi.Errors
{
    internal class HttpAuthorizationException : Exception
    {
        private readonly string _method;
        private readonly string _resource;
        private readonly string _message;

        public HttpAuthorizationException(string method, string resource)
        {
            this._method = method;
            this._resource = resource;
            // The message names both values and is built once here; Message returns it instead of
            // the base text.
            this._message = "Você não possui autorização para esta ação " + method + " em " + resource;
        }

        public string Method => this._method;
        public string Resource => this._resource;

        public override string Message => this._message;
    }
}
