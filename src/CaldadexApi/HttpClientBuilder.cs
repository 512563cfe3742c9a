/*
 * Builds one HttpClient whose requests pass through ErrorHandlerDelegate. WithCredentials sets the
 * base address and a Basic authorization header, and then Build hands out the client.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace WeltaRel.CaldadexApi
{
    class HttpClientBuilder
    {
        private readonly HttpClient _httpClient;

        public HttpClientBuilder()
        {
            // Process-wide setting: it affects every connection made through ServicePointManager,
            // not just this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; 
            _httpClient = new HttpClient(new ErrorHandlerDelegate());
        }

        public HttpClientBuilder WithCredentials(string subdomain, string user, string password)
        {
            // Subdomain "abc" gives enderecoApi + "abc/public/api/v1/"; the trailing slash makes
            // relative paths append after v1.
            _httpClient.BaseAddress = new Uri($"{Properties.Settings.Default.enderecoApi}{subdomain}/public/api/v1/");
            _httpClient.DefaultRequestHeaders.Add("Authorization", GenerateBasicAuthorizationHeader(user, password));
            return this;
        }

        private string GenerateBasicAuthorizationHeader(string usuário, string senha)
        {
            var credenciais = $"{usuário}:{senha}";
            // User "a" and password "b" become "a:b", then "YTpi", so the header is "Basic YTpi".
            var base64Credenciais = Convert.ToBase64String(Encoding.UTF8.GetBytes(credenciais));
            return $"Basic {base64Credenciais}";
        }

        /// <summary>
        /// Returns the same instance on every call.
        /// </summary>
        public HttpClient Build() => _httpClient;
    }
}
