/*
 * Turns a raw error string into a message for the user. RetornaMensagemDeErro first loads the
 * current ObraUnidade into a static field. It then tries, in this order, a JSON body with
 * developerMessage, an authorization text, a cancelled-task text, and two request paths built from
 * that ObraUnidade. The first match wins, and an unmatched string comes back unchanged. The path
 * helpers read the static field, so their paths are right only after RetornaMensagemDeErro has set
 * it for the current call.
 */
using Newtonsoft.Json;
using WeltaRel.Config;

namespace WeltaRel.CaldadexApi
{
    class TrataMensagensDeErros
    {
        /// <summary>
        /// Each permission text starts with PREFIXO_ERRO_AUTORIZACAO, which is a const, so it is
        /// already set when these static fields initialise.
        /// </summary>
        private static readonly string ERRO_PERMISSAO_GET_TAREFAS = $"{PREFIXO_ERRO_AUTORIZACAO} o \"GET Tarefas\" pertencente ao grupo de \"Planejamentos de obra\" ";
        private static readonly string ERRO_PERMISSAO_PUT_TAREFAS = $"{PREFIXO_ERRO_AUTORIZACAO} o \"PUT Tarefas\" pertencente ao grupo de \"Planejamentos de obra\"";
        private static readonly string ERRO_PERMISSAO_ACOMPANHAMENTO_ITENS = $"{PREFIXO_ERRO_AUTORIZACAO} 1 dos 3 \"GET Registro de medição\" pertencente ao grupo de \"Acompanhamentos de obra\"";
        private static readonly string ERRO_PERMISSAO_POST_ACOMPANHAMENTO = $"{PREFIXO_ERRO_AUTORIZACAO} o \"POST Registro de medição\" pertencente ao grupo de \"Acompanhamentos de obra\"";
        private static readonly string ERRO_PERMISSAO_GET_ACOMPANHAMENTO = $"{PREFIXO_ERRO_AUTORIZACAO} 1 dos 3 \"GET Registro de medição\" pertencente ao grupo de \"Acompanhamentos de obra\"";
        private static readonly string ERRO_PERMISSAO_GET_FOLGAS = $"{PREFIXO_ERRO_AUTORIZACAO} o \"GET folgas\" pertencente ao grupo de \"Calendários de obra\"";
        private static readonly string ERRO_PERMISSAO_GET_CALENDARIO = $"{PREFIXO_ERRO_AUTORIZACAO} o \"GET Calendários\" pertencente ao grupo de \"Calendários de obra\"";
        /// <summary>
        /// One value shared by every call; each RetornaMensagemDeErro call overwrites it.
        /// </summary>
        private static ObraUnidade _obraUnidade;

        /// <summary>
        /// The spaces make this match GET only as a separate word, not inside a longer token.
        /// </summary>
        private const string GET = " GET ";
        private const string RESPOSTA_DA_API = "developerMessage";
        private const string AUTORIZACAO = "autorização";
        private const string MENSAGEM_API_DATA_FORA_DO_INTERVALO_DA_OBRA = "está fora do intervalo de início e fim da Obra";
        private const string PREFIXO_ERRO_AUTORIZACAO = "Você não possui autorização para utilizar ";
        /// <summary>
        /// These keys are compared in the switch of RetornaMensagemDeErroAPartirDaResposaDaApi.
        /// </summary>
        private const string CHAVE_CALDADEX_NAO_PERMITE_MEDICAO_NEGATIVA = "aco.message.quantidades.medidas.inferiores.acumuladas";
        private const string CHAVE_CALDADEX_TAREFA_FORA_DO_INTERVALO = "aco.message.tarefa.fora.do.intervalo.inicio.fim.da.obra";
        private const string ERRO_API_NAO_PERMITE_MEDICAO_NEGATIVA = "Um dos itens está com a quantidade medida acumulada inferior à quantidade medida acumulada anterior, o que causaria uma medição negativa e não é permitido para esta obra";
        private const string ERRO_API_TAREFA_FORA_DO_INTERVALO = "Intervalo de data inválido. Há Tarefas que estão fora do intervalo de início e fim da Obra do Calendário do Caldadex.";

        private const string ERRO_PROJECT_SINCRONIZACAO = "Uma tarefa foi cancelada";
        private const string MENSAGEM_PROJECT_SINCRONIZACAO = "Falha de sincronização. Reinicie o MS Project e tente novamente.";
        private const string MENSAGEM_CALENDARIO_NAO_ENCONTRADO = "Calendário não encontrado para esta Obra.";
        private const string MENSAGEM_UNIDADE_CONSTRUTIVA_NAO_EXISTE = "Unidade Construtiva inexistente no Caldadex.";

        public static string RetornaMensagemDeErro(string respostaDaApi)
        {
            // Must run before any Requisicao helper is called, since they all build paths from
            // this field.
            _obraUnidade = ConfigObraUnidadeService.getObraUnidade();

            // Checked first, so a JSON body is parsed even if it also contains the authorization
            // text.
            if (respostaDaApi.Contains(RESPOSTA_DA_API))
            {
                return RetornaMensagemDeErroAPartirDaResposaDaApi(respostaDaApi);
            }
            else if (respostaDaApi.Contains(AUTORIZACAO))
            {
                return RetornaMensagemDeErroParaAtualizacao(respostaDaApi);
            }
            else if (respostaDaApi.Contains(ERRO_PROJECT_SINCRONIZACAO))
            {
                return MENSAGEM_PROJECT_SINCRONIZACAO;
            }
            else if (respostaDaApi.Contains(RequisicaoCalendario()))
            {
                // A days-off path also reaches this branch, because the calendar path is a prefix
                // of it.
                return MENSAGEM_CALENDARIO_NAO_ENCONTRADO;
            }
            else if (respostaDaApi.Contains(RequisicaoTarefas()))
            {
                return MENSAGEM_UNIDADE_CONSTRUTIVA_NAO_EXISTE;
            }
            // No pattern matched, so the input is returned as given.
            return respostaDaApi;
        }

        /// <summary>
        /// CodigoObra 12 and CodigoUnidade 3 give "/building-projects/12/sheets/3/tasks".
        /// </summary>
        private static string RequisicaoTarefas()
        {
            return $"/building-projects/{_obraUnidade.CodigoObra}/sheets/{_obraUnidade.CodigoUnidade}/tasks";
        }

        /// <summary>
        /// Unlike the other helpers, this path includes the /public/api/v1 prefix, so it matches
        /// only text carrying the full path.
        /// </summary>
        private static string RequisicaoAcompanhamentoObra()
        {
            return $"/public/api/v1/building-projects/{_obraUnidade.CodigoObra}/progress-logs";
        }

        private static string RequisicaoItensAcompanhamento()
        {
            return $"/items/{_obraUnidade.CodigoUnidade}";
        }

        /// <summary>
        /// Has no id in it, so it never matches the progress-logs path that carries CodigoObra.
        /// </summary>
        private static string RequisicaoAcompanhamento()
        {
            return "/building-projects/progress-logs";
        }

        private static string RequisicaoFolgas()
        {
            return $"/building-projects/{_obraUnidade.CodigoObra}/calendar/days-off";
        }

        private static string RequisicaoCalendario()
        {
            return $"/building-projects/{_obraUnidade.CodigoObra}/calendar";
        }

        /// <summary>
        /// Picks a permission text from the request path found in the message; the first branch
        /// that matches wins.
        /// </summary>
        private static string RetornaMensagemDeErroParaAtualizacao(string respostaDaApi)
        {
            if (respostaDaApi.Contains(RequisicaoTarefas()))
            {
                // Any tasks-path message without " GET " falls through to the PUT text.
                if (respostaDaApi.Contains(GET))
                {
                    return ERRO_PERMISSAO_GET_TAREFAS;
                }
                else
                {
                    return ERRO_PERMISSAO_PUT_TAREFAS;
                }
            }
            else if (respostaDaApi.Contains(RequisicaoAcompanhamentoObra()))
            {
                // An items segment selects the items text; any other progress-logs message gets
                // the POST text.
                if (respostaDaApi.Contains(RequisicaoItensAcompanhamento()))
                {
                    return ERRO_PERMISSAO_ACOMPANHAMENTO_ITENS;
                }
                else
                {
                    return ERRO_PERMISSAO_POST_ACOMPANHAMENTO;
                }
            }
            else if (respostaDaApi.Contains(RequisicaoAcompanhamento()))
            {
                return ERRO_PERMISSAO_GET_ACOMPANHAMENTO;
            }
            else if (respostaDaApi.Contains(RequisicaoFolgas()))
            {
                // Checked before the calendar path, which is its prefix; reversing the two would
                // give days-off failures ERRO_PERMISSAO_GET_CALENDARIO.
                return ERRO_PERMISSAO_GET_FOLGAS;
            } 
            else if (respostaDaApi.Contains(RequisicaoCalendario())){
                return ERRO_PERMISSAO_GET_CALENDARIO;
            }                
            // An authorization text with no known path comes back unchanged.
            return respostaDaApi;
        }

        /// <summary>
        /// Only the out-of-range phrase is rewritten to a key. Any other developerMessage is
        /// returned as it is, so the switch can still match
        /// CHAVE_CALDADEX_NAO_PERMITE_MEDICAO_NEGATIVA directly.
        /// </summary>
        private static string RetornaChaveDeErro(string developerMessage)
        {
            if (developerMessage.Contains(MENSAGEM_API_DATA_FORA_DO_INTERVALO_DA_OBRA))
            {
                return CHAVE_CALDADEX_TAREFA_FORA_DO_INTERVALO;
            }
            return developerMessage;
        }

        private static string RetornaMensagemDeErroAPartirDaResposaDaApi(string respostaDaApi)
        {
            // Reached only when the text contains developerMessage; Json.NET fills the RespostaApi
            // fields from matching JSON names.
            var resposta = JsonConvert.DeserializeObject<RespostaApi>(respostaDaApi);
            var chaveDeErro = RetornaChaveDeErro(resposta.developerMessage);

            switch (chaveDeErro)
            {
                case CHAVE_CALDADEX_NAO_PERMITE_MEDICAO_NEGATIVA:
                    return ERRO_API_NAO_PERMITE_MEDICAO_NEGATIVA;
                case CHAVE_CALDADEX_TAREFA_FORA_DO_INTERVALO:
                    return ERRO_API_TAREFA_FORA_DO_INTERVALO;
                // Unknown keys fall back to the client message sent in the response.
                default:
                    return resposta.clientMessage;
            }
        }
    }

}
