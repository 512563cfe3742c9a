/*
 * Message handler that turns failed HTTP responses into exceptions. Statuses 401, 403 and 404 each
 * get their own exception type, and any other failure throws HttpGenericException with the
 * response body. Successful responses pass through unchanged.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using WeltaRel.CaldadexApi.Errors;

namespace WeltaRel.CaldadexApi
{
    class ErrorHandlerDelegate : DelegatingHandler
    {
        public ErrorHandlerDelegate() : base()
        {
            // Gives the delegating handler something to send through, so it can be handed straight
            // to HttpClient.
            InnerHandler = new HttpClientHandler();
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A token that is already cancelled yields null, not a request or an exception.
            if (cancellationToken.IsCancellationRequested)
                return null;

            var response = await base.SendAsync(request, cancellationToken);

            if (response.IsSuccessStatusCode)
                return response;

            var statusCode = response.StatusCode;

            if (statusCode.Equals(HttpStatusCode.Unauthorized))
                throw new HttpAuthenticationException();

            if (statusCode.Equals(HttpStatusCode.Forbidden))
                throw new HttpAuthorizationException(request.Method.Method, request.RequestUri.AbsolutePath);

            if (statusCode.Equals(HttpStatusCode.NotFound))
                throw new HttpNotFoundException(request.RequestUri.LocalPath);

            // Reached only for failure statuses not matched above; the body text goes to
            // HttpGenericException.
            var content = await response.Content.ReadAsStringAsync();
            throw new HttpGenericException(content);
        }
    }
}
