/*
 * Exception for a failed login, carrying a fixed message that asks the user to check the
 * integration settings.
 */
using System;

namespace WeltaRel.CaldadexApi.Errors
{
    internal class HttpAuthenticationException : Exception
    {
        private readonly string _message;

        public HttpAuthenticationException()
        {
            this._message = "Houve uma falha na autenticação. Por favor, verifique as configurações de integração";
        }      

        public override string Message => this._message;
    }
}
