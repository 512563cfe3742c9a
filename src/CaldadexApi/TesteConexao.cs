/*
 * Runs a step-by-step connection check and reports each step on a numbered row of an ILogStatus:
 * internet access, then the configured address, then the credentials. The steps run in that order
 * and stop at the first failure, and each failing step calls Concluir itself, while IniciarTeste
 * calls it only after all three pass. The internet step uses a plain client with no credentials,
 * while the address and login steps use a client built from the configured address, user and
 * password. The two permission checks report on rows 5 and 6 from the response status.
 */
using WeltaRel.Common;
using WeltaRel.Config;
using WeltaRel.CaldadexApi.Errors;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace WeltaRel.CaldadexApi
{
    internal class TesteConexao
    {
        private const string TextoTestando = "[Testando...]";
        private const string TextoOk = "[Ok]";
        private const string TextoErro = "[Erro]";
        private const string TextoSemPermissão = "[Sem permissão]";

        private readonly ILogStatus _logStatus;
        /// <summary>
        /// Client with credentials, built once in the constructor, so a configuration change needs
        /// a new TesteConexao.
        /// </summary>
        private readonly HttpClient _httpClient;

        public TesteConexao(ILogStatus logStatus, ConfigApp config)
        {
            this._logStatus = logStatus;
            this._httpClient = new HttpClientBuilder()
                .WithCredentials(config.caldadexUrl, config.usuarioApi, config.senhaApi)
                .Build();
        }

        public async Task IniciarTeste()
        {
            this._logStatus.AlterarTextoLinha(1, "Iniciando testes...");
            // && short-circuits, so a failed step skips the later ones; the failing step has
            // already called Concluir.
            if (await this.TestarConexãoInternet() && await this.TestarSubdomínio() && await this.TestarLogin())
            {
                this._logStatus.Concluir();
            }
        }

        /// <summary>
        /// Runs the same three steps as IniciarTeste, without the opening text and without calling
        /// Concluir on success; returns whether all passed.
        /// </summary>
        public async Task<bool> PossuiConexao()
        {
            var possuiConexao = await this.TestarConexãoInternet();
            if(possuiConexao)
            {
                possuiConexao = await this.TestarSubdomínio();
            }
            if(possuiConexao)
            {
                possuiConexao = await this.TestarLogin();
            }            
            return possuiConexao;
        }

        private async Task<bool> TestarConexãoInternet()
        {
            try
            {
                this._logStatus.AlterarTextoLinha(2, "Testando conexão com a internet " + TextoTestando);
                // Any response counts as success because the status isn't checked; only an
                // exception, such as having no network, fails the step.
                await new HttpClient().GetAsync(Properties.Settings.Default.enderecoTesteInternet);
                this._logStatus.AlterarTextoLinha(2, "Testando conexão com a internet " + TextoOk);
                return true;
            }
            catch (Exception e)
            {
                ConfigAppService.SalvaErroEmArquivo(e.Message, e.StackTrace);
                this._logStatus.AlterarTextoLinha(2, "Testando conexão com a internet " + TextoErro);
                this._logStatus.Concluir();
                return false;
            }
        }

        private async Task<bool> TestarSubdomínio()
        {
            try
            {
                this._logStatus.AlterarTextoLinha(3, "Testando acesso ao subdomínio " + TextoTestando);
                await this._httpClient.GetAsync("hooks");
                this._logStatus.AlterarTextoLinha(3, "Testando acesso ao subdomínio " + TextoOk);
                return true;
            }
            catch (Exception e)
            {
                // A not-found error means the address is wrong, and a request with no answer means
                // it can't be reached; an error the server answered with, such as a login failure,
                // still proves the server answered.
                if (e is HttpAuthenticationException || e is HttpAuthorizationException || e is HttpGenericException)
                {
                    this._logStatus.AlterarTextoLinha(3, "Testando acesso ao subdomínio " + TextoOk);
                    return true;
                }
                // Other exceptions, including not-found, land here and, unlike in the internet
                // step, are not written to the error file.
                this._logStatus.AlterarTextoLinha(3, "Testando acesso ao subdomínio " + TextoErro);
                this._logStatus.Concluir();
                return false;
            }
        }

        private async Task<bool> TestarLogin()
        {
            try
            {
                this._logStatus.AlterarTextoLinha(4, "Testando autenticação com Usuário e Senha " + TextoTestando);
                // The path is meant not to exist: with valid credentials the request gets past
                // authentication and comes back as not found.
                await this._httpClient.GetAsync("endpoint_que_nao_existe");
                // A normal return means no not-found error was raised, so the credentials can't be
                // judged and the step fails.
                this._logStatus.AlterarTextoLinha(4, "Testando autenticação com Usuário e Senha [Não foi possível verificar]");
                this._logStatus.Concluir();
                return false;
            }
            catch (Exception e)
            {
                // A not-found error shows the server accepted the credentials and only then missed
                // the path.
                if (e is HttpNotFoundException)
                {
                    this._logStatus.AlterarTextoLinha(4, "Testando autenticação com Usuário e Senha " + TextoOk);
                    return true;
                }
                else if (e is HttpAuthenticationException)
                {
                    this._logStatus.AlterarTextoLinha(4, "Testando autenticação com Usuário e Senha [Falha ao autenticar]");
                }
                else
                {
                    this._logStatus.AlterarTextoLinha(4, "Testando autenticação com Usuário e Senha Erro.");
                }
                this._logStatus.Concluir();
                return false;
            }
        }

        private async Task TestarPermissãoGetTarefas()
        {
            try
            {
                this._logStatus.AlterarTextoLinha(5, "Testando permissão do GET de Tarefas da Obra " + TextoTestando);
                // Work and unit codes are fixed at 1; only a Forbidden status counts as missing
                // permission, and any other status is reported as Ok.
                HttpResponseMessage response = await this._httpClient.GetAsync("building-projects/1/sheets/1/tasks");                
                this._logStatus.AlterarTextoLinha(5, response.StatusCode == HttpStatusCode.Forbidden ? "Testando permissão do GET de Tarefas da Obra " + TextoSemPermissão : "Testando permissão do GET de Tarefas da Obra " + TextoOk);
            }
            catch (Exception e)
            {
                ConfigAppService.SalvaErroEmArquivo(e.Message, e.StackTrace);
                this._logStatus.AlterarTextoLinha(5, "Testando permissão do GET de Tarefas da Obra " + TextoErro);
            }
        }

        private async Task TestarPermissãoPutTarefas()
        {
            try
            {
                this._logStatus.AlterarTextoLinha(6, "Testando permissão do PUT de Tarefas da Obra " + TextoTestando);
                // Sends a PUT with no body; as with the GET check, only Forbidden is reported as
                // no permission.
                HttpResponseMessage response = await this._httpClient.PutAsync("building-projects/1/sheets/1/tasks", null);
                this._logStatus.AlterarTextoLinha(6, response.StatusCode == HttpStatusCode.Forbidden ? "Testando permissão do PUT de Tarefas da Obra " + TextoSemPermissão : "Testando permissão do PUT de Tarefas da Obra " + TextoOk);
            }
            catch (Exception e)
            {
                ConfigAppService.SalvaErroEmArquivo(e.Message, e.StackTrace);
                this._logStatus.AlterarTextoLinha(6, "Testando permissão do PUT de Tarefas da Obra " + TextoErro);
            }
        }
    }
}
