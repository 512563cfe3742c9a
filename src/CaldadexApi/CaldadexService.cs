/*
 * Wraps the Caldadex REST calls for one work and unit (ObraUnidade): reading tasks, calendar, days
 * off and progress logs, and sending task updates and progress measurements. Callers get the
 * shared object through GetInstance, which reads the configuration on every call and rebuilds the
 * object when the configured address changes. Reads that return lists go through
 * FetchTodosPaginado, which pages with offset and limit until the server's reported count is
 * reached, and single reads go through FetchFirst. Every response passes ValidaSeTeveSucesso
 * before its body is read, so a non-success status becomes an ApiException with the text built by
 * MensagemAmigavel.
 */
using Newtonsoft.Json;
using WeltaRel.Config;
using WeltaRel.CaldadexApi.Errors;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace WeltaRel.CaldadexApi
{
    internal class CaldadexService
    {
        /// <summary>
        /// Shared instance handed out by GetInstance, replaced whenever the configured address
        /// differs from _subdomain.
        /// </summary>
        private static CaldadexService _instance;
        private HttpClient _webClient;
        /// <summary>
        /// Address the current _instance was built with, compared on each GetInstance call to
        /// detect a configuration change.
        /// </summary>
        private static string _subdomain;
        private CaldadexService(ConfigApp config)
        {
            this.UpdateWebClient(config);
        }

        /// <summary>
        /// Replaces the HTTP client with one built from the configured address, user and password;
        /// the request paths in this class are relative, so they depend on this address.
        /// </summary>
        public void UpdateWebClient(ConfigApp config)
        {
            _webClient = new HttpClientBuilder()
                .WithCredentials(config.caldadexUrl, config.usuarioApi, config.senhaApi)
                .Build();
        }

        public static CaldadexService GetInstance()
        {
            try
            {
                ConfigApp config = ConfigAppService.RecuperaDadosDeConfiguracao();
                // Only the address is compared, so changing just the user or password keeps the
                // old instance and its credentials unless UpdateWebClient is called.
                if (_instance == null || _subdomain != config.caldadexUrl)
                {
                    _subdomain = config.caldadexUrl;
                    _instance = new CaldadexService(config);
                }
                return _instance;
            }
            catch (Exception e)
            {
                // Errors from reading the configuration are written to the error file and then
                // thrown on to the caller.
                ConfigAppService.SalvaErroEmArquivo(e.Message, e.StackTrace);
                throw e;
            }
        }



        public Task<List<TaskApiResponse>> FetchTasks(ObraUnidade obraUnidade)
        {
            string url = $"building-projects/{obraUnidade.CodigoObra}/sheets/{obraUnidade.CodigoUnidade}/tasks";
            // The extra parameter is appended to every page request, after offset and limit.
            return this.FetchTodosPaginado<TaskApiResponse>(url, "includePredecessors=true");
        }


        public Task<ProgressLog> FetchAcompanhamento(ObraUnidade obraUnidade)
        {
            // With limit=1 and FetchFirst the result is at most the first log the server returns,
            // and null when there is none.
            string url = $"building-projects/progress-logs?buildingId={obraUnidade.CodigoObra}&buildingUnitId={obraUnidade.CodigoUnidade}&limit={1}";
            return this.FetchFirst<ProgressLog>(url);
        }


        /// <summary>
        /// Reads every item of a progress log; acompanhamento must be non-null, since its
        /// buildingId and measurementNumber form the path, such as the value FetchAcompanhamento
        /// returns.
        /// </summary>
        public Task<List<ProgressLogItem>> FetchItensAcompanhamento(ProgressLog acompanhamento, ObraUnidade obraUnidade)
        {
            string url = $"building-projects/{acompanhamento.buildingId}/progress-logs/{acompanhamento.measurementNumber}/items/{obraUnidade.CodigoUnidade}";
            return this.FetchTodosPaginado<ProgressLogItem>(url);
        }

        /// <summary>
        /// A single GET with no paging; the body is read only after the status check passes.
        /// </summary>
        public async Task<CalendarApiResponse> FetchCalendar(ObraUnidade obraUnidade)
        {
            HttpResponseMessage response = await _webClient.GetAsync($"building-projects/{obraUnidade.CodigoObra}/calendar");

            await ValidaSeTeveSucesso(response);

            return JsonConvert.DeserializeObject<CalendarApiResponse>(await response.Content.ReadAsStringAsync());
        }

        public async Task SendTasks(ObraUnidade obraUnidade, List<ApiPut> itens, bool allowDeleteTaskCostItem)
        {
            var content = new StringContent(JsonConvert.SerializeObject(itens), Encoding.UTF8, "application/json");
            // The bool is interpolated in its .NET text form, so the query carries True or False.
            string url =
                $"building-projects/{obraUnidade.CodigoObra}/sheets/{obraUnidade.CodigoUnidade}/tasks?allowDeleteTaskCostItem={allowDeleteTaskCostItem}";
            HttpResponseMessage response = await _webClient.PutAsync(url, content);
            await ValidaSeTeveSucesso(response);
        }

        public async Task SendProgressLog(ObraUnidade obraUnidade, List<ProgressLogItem> itens)
        {
            // measurementDate comes from the local clock at send time, formatted year-month-day,
            // so the caller can't choose the date.
            var body = new
            {
                measurementDate = DateTime.Now.ToString("yyyy-MM-dd"),
                items = itens
            };
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            string url = $"building-projects/{obraUnidade.CodigoObra}/progress-logs";

            HttpResponseMessage response = await _webClient.PostAsync(url, content);
            await ValidaSeTeveSucesso(response);
        }

        public Task<List<FolgaApiResponse>> FetchFolgas(ObraUnidade obraUnidade)
        {
            string url = $"building-projects/{obraUnidade.CodigoObra}/calendar/days-off";
            return this.FetchTodosPaginado<FolgaApiResponse>(url);
        }




        /// <summary>
        /// Starting totalDeItens at 1 forces the first request; after that it holds the count
        /// reported by the last page. The offset is the number of items already collected, so a
        /// reported count of 450 gives requests at offsets 0, 200 and 400 and stops at 450. A
        /// reported count of 0 ends with an empty list. The url must have no query string of its
        /// own, since ?offset is appended to it.
        /// </summary>
        private async Task<List<T>> FetchTodosPaginado<T>(string url, string param = null)
        {
            List<T> resultados = new List<T>();
            int totalDeItens = 1;
            while (resultados.Count < totalDeItens)
            {
                string urlApi = $"{url}?offset={resultados.Count}&limit=200";
                if (param != null)
                {
                    urlApi += $"&{param}";
                }
                HttpResponseMessage response = await this._webClient.GetAsync(urlApi);
                await ValidaSeTeveSucesso(response);
                PaginatedApiResponse<T> paginationResult = await ConverteParaPaginationResult<T>(response);
                resultados.AddRange(paginationResult.results);
                totalDeItens = paginationResult.resultSetMetadata.count;
            }
            return resultados;
        }

        private async Task<T> FetchFirst<T>(string url)
        {
            HttpResponseMessage response = await this._webClient.GetAsync(url ?? "");
            await ValidaSeTeveSucesso(response);
            PaginatedApiResponse<T> paginationResult = await ConverteParaPaginationResult<T>(response);
            if (paginationResult.results.Count > 0)
            {
                return paginationResult.results[0];
            }
            // No results returns default, which is null for reference types, so callers must check
            // it.
            return default;
        }


        /// <summary>
        /// Deserializes the body as a page; a body that yields null, such as an empty one, becomes
        /// an ApiException with the status and the body's error text.
        /// </summary>
        private static async Task<PaginatedApiResponse<T>> ConverteParaPaginationResult<T>(HttpResponseMessage response)
        {
            PaginatedApiResponse<T> paginationResult = JsonConvert.DeserializeObject<PaginatedApiResponse<T>>(await response.Content.ReadAsStringAsync());
            if (paginationResult == null)
            {
                throw new ApiException(MensagemAmigavel(response.StatusCode, TrataMensagensDeErros.RetornaMensagemDeErro(await response.Content.ReadAsStringAsync())));
            }

            return paginationResult;
        }

        /// <summary>
        /// Raises ApiException for any status outside 2xx; each request method here calls it before
        /// reading the body.
        /// </summary>
        private static async Task ValidaSeTeveSucesso(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                throw new ApiException(MensagemAmigavel(response.StatusCode, TrataMensagensDeErros.RetornaMensagemDeErro(await response.Content.ReadAsStringAsync())));
            }
        }

        /// <summary>
        /// Prefers the clientMessage field of the error JSON; otherwise, or when the text can't be
        /// parsed, returns the status number and name followed by the raw text, for example
        /// (404-NotFound) and then the body. A parse failure is also written to the error file.
        /// </summary>
        private static string MensagemAmigavel(HttpStatusCode responseStatusCode, string json)
        {
            try
            {
                dynamic parsedExceptionApi = JsonConvert.DeserializeObject(json);
                return parsedExceptionApi?.clientMessage != null ? (string)parsedExceptionApi.clientMessage : $"({(int)responseStatusCode}-{responseStatusCode}) {json}";
            }
            catch (Exception e)
            {
                ConfigAppService.SalvaErroEmArquivo(e.Message, e.StackTrace);
                return $"({(int)responseStatusCode}-{responseStatusCode}) {json}";
            }
        }
    }
}
