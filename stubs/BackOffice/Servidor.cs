// Replacement for the Caldadex back office's REST API, which can't be had here: a small HTTP server
// on 127.0.0.1, written from the add-in's own calls. Its state is in memory, seeded from seed.json:
// one subdomain with its API user and password, and one obra with its calendar, days off, units'
// tasks and measurements.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    public class Servidor
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _seed;
        private JObject _estado;

        public Servidor(string seed)
        {
            _seed = seed;
            Reinicia();
        }

        /// <summary>
        /// Back to the seed's state.
        /// </summary>
        public void Reinicia()
        {
            lock (_listener)
            {
                _estado = JObject.Parse(File.ReadAllText(_seed));
            }
        }

        public static void Main(string[] args)
        {
            var seed = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            new Servidor(seed).Start(int.Parse(args[0]));
            Console.WriteLine($"Listening on http://127.0.0.1:{args[0]}/");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Start(int porta)
        {
            _listener.Prefixes.Add($"http://127.0.0.1:{porta}/");
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    var contexto = await _listener.GetContextAsync();
                    lock (_listener)
                    {
                        Responde(contexto);
                    }
                }
            });
        }

        private void Responde(HttpListenerContext contexto)
        {
            var request = contexto.Request;
            int status;
            JToken corpo;
            try
            {
                var segmentos = request.Url.AbsolutePath.Trim('/').Split('/');
                if (segmentos.Length < 4 || segmentos[0] != (string)_estado["subdomain"] || string.Join("/", segmentos, 1, 3) != "public/api/v1")
                {
                    throw new Erro(404, "Not Found");
                }
                var credenciais = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{_estado["user"]}:{_estado["password"]}"));
                if (request.Headers["Authorization"] != "Basic " + credenciais)
                {
                    throw new Erro(401, "Unauthorized");
                }
                var texto = new StreamReader(request.InputStream).ReadToEnd();
                (status, corpo) = Rota(request.HttpMethod, string.Join("/", segmentos.Skip(4)), request.QueryString, texto);
            }
            catch (Exception e)
            {
                var erro = e as Erro ?? new Erro(400, e.Message);
                status = erro.Status;
                corpo = new JObject { ["status"] = status, ["developerMessage"] = erro.Message, ["clientMessage"] = erro.ClientMessage };
            }
            var bytes = Encoding.UTF8.GetBytes(corpo.ToString(Formatting.None));
            contexto.Response.StatusCode = status;
            contexto.Response.ContentType = "application/json; charset=utf-8";
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        private (int, JToken) Rota(string metodo, string caminho, NameValueCollection query, string texto)
        {
            string[] p;
            if (Casa(metodo, caminho, "GET hooks", out p))
            {
                return (200, Pagina(new JToken[0], query));
            }
            if (Casa(metodo, caminho, "GET building-projects/progress-logs", out p))
            {
                var obra = Obra(query["buildingId"]);
                var medicoes = obra["measurements"].Where(medicao => Itens(medicao, query["buildingUnitId"]).Any()).OrderByDescending(medicao => (int)medicao["measurementNumber"]);
                return (200, Pagina(medicoes.Select(medicao => new JObject { ["buildingId"] = obra["id"], ["measurementNumber"] = medicao["measurementNumber"] }), query));
            }
            if (Casa(metodo, caminho, "GET building-projects/*/calendar", out p))
            {
                return (200, Obra(p[0])["calendar"]);
            }
            if (Casa(metodo, caminho, "GET building-projects/*/calendar/days-off", out p))
            {
                return (200, Pagina(Obra(p[0])["daysOff"], query));
            }
            if (Casa(metodo, caminho, "GET building-projects/*/sheets/*/tasks", out p))
            {
                return (200, Pagina(Unidade(p[0], p[1])["tasks"].Select(tarefa => ComPercentual(tarefa, p[0], p[1])), query));
            }
            if (Casa(metodo, caminho, "PUT building-projects/*/sheets/*/tasks", out p))
            {
                SubstituiTarefas(p[0], p[1], JArray.Parse(texto), bool.Parse(query["allowDeleteTaskCostItem"] ?? "false"));
                return (200, new JObject());
            }
            if (Casa(metodo, caminho, "POST building-projects/*/progress-logs", out p))
            {
                return (201, RegistraMedicao(p[0], JObject.Parse(texto)));
            }
            if (Casa(metodo, caminho, "GET building-projects/*/progress-logs/*/items/*", out p))
            {
                var medicao = Obra(p[0])["measurements"].FirstOrDefault(m => (string)m["measurementNumber"] == p[1]) ?? throw new Erro(404, "Not Found");
                return (200, Pagina(Itens(medicao, p[2]), query));
            }
            throw new Erro(404, "Not Found");
        }

        /// <summary>
        /// Matches "METHOD path" against a pattern whose * stand for one segment each, given in p.
        /// </summary>
        private static bool Casa(string metodo, string caminho, string padrao, out string[] p)
        {
            var match = Regex.Match(metodo + " " + caminho, "^" + padrao.Replace("*", "([^/]+)") + "$");
            p = match.Groups.Cast<Group>().Skip(1).Select(grupo => grupo.Value).ToArray();
            return match.Success;
        }

        private JToken Obra(string id) => (string)_estado["obra"]["id"] == id ? _estado["obra"] : throw new Erro(404, "Not Found");

        private JToken Unidade(string obra, string unidade) => Obra(obra)["units"].FirstOrDefault(u => (string)u["id"] == unidade) ?? throw new Erro(404, "Not Found");

        private static IEnumerable<JToken> Itens(JToken medicao, string unidade) => medicao["items"].Where(item => (string)item["buildingUnitId"] == unidade);

        /// <summary>
        /// A task's cumulative percentage is the one of its latest measurement, 0 before any.
        /// </summary>
        private double Percentual(string obra, string unidade, string tarefa) =>
            Obra(obra)["measurements"].OrderBy(medicao => (int)medicao["measurementNumber"]).SelectMany(medicao => Itens(medicao, unidade))
                .Where(item => (string)item["taskId"] == tarefa).Select(item => (double)item["cumulativePercentage"]).LastOrDefault();

        private JToken ComPercentual(JToken tarefa, string obra, string unidade)
        {
            var copia = (JObject)tarefa.DeepClone();
            copia["cumulativePercentage"] = Percentual(obra, unidade, (string)tarefa["id"]);
            return copia;
        }

        private static JObject Pagina(IEnumerable<JToken> todos, NameValueCollection query)
        {
            var offset = int.Parse(query["offset"] ?? "0");
            var limit = int.Parse(query["limit"] ?? "200");
            return new JObject
            {
                ["resultSetMetadata"] = new JObject { ["count"] = todos.Count(), ["offset"] = offset, ["limit"] = limit },
                ["results"] = new JArray(todos.Skip(offset).Take(limit))
            };
        }

        /// <summary>
        /// The unit's tasks become the ones sent, under the ids sent, a task being a summary when
        /// the next one is deeper. Removing a task with cost items needs allowDeleteTaskCostItem.
        /// </summary>
        private void SubstituiTarefas(string obra, string unidade, JArray enviadas, bool allowDeleteTaskCostItem)
        {
            var tarefas = (JArray)Unidade(obra, unidade)["tasks"];
            var calendario = Obra(obra)["calendar"];
            foreach (var tarefa in enviadas)
            {
                if ((DateTime)tarefa["startDate"] < (DateTime)calendario["projectStartDate"] || (DateTime)tarefa["finishDate"] > (DateTime)calendario["projectFinishDate"])
                {
                    throw new Erro(400, $"A Tarefa {tarefa["id"]} está fora do intervalo de início e fim da Obra", "Data fora do intervalo da Obra.");
                }
            }
            var ids = enviadas.Select(tarefa => (string)tarefa["id"]).ToList();
            if (!allowDeleteTaskCostItem && tarefas.Any(tarefa => tarefa["costItems"]?.Any() == true && !ids.Contains((string)tarefa["id"])))
            {
                throw new Erro(400, "Existem tarefas excluídas com custos tarefa.", "Existem tarefas excluídas com custos tarefa.");
            }
            var novas = enviadas.Select((tarefa, i) => new JObject
            {
                ["id"] = int.Parse((string)tarefa["id"]),
                ["description"] = tarefa["description"],
                ["level"] = tarefa["level"],
                ["startDate"] = tarefa["startDate"],
                ["finishDate"] = tarefa["finishDate"],
                ["summary"] = i + 1 < enviadas.Count && (int)enviadas[i + 1]["level"] > (int)tarefa["level"] ? "true" : "false",
                ["predecessors"] = tarefa["predecessors"],
                ["costItems"] = tarefas.FirstOrDefault(antiga => (string)antiga["id"] == (string)tarefa["id"])?["costItems"] ?? new JArray()
            }).ToList();
            tarefas.ReplaceAll(novas);
        }

        /// <summary>
        /// The next measurement; an item below its task's cumulative percentage refuses it whole.
        /// </summary>
        private JObject RegistraMedicao(string obra, JObject corpo)
        {
            var medicoes = (JArray)Obra(obra)["measurements"];
            foreach (var item in corpo["items"])
            {
                if ((double)item["cumulativePercentage"] < Percentual(obra, (string)item["buildingUnitId"], (string)item["taskId"]))
                {
                    throw new Erro(400, "aco.message.quantidades.medidas.inferiores.acumuladas", "Medição negativa.");
                }
            }
            var numero = medicoes.Select(medicao => (int)medicao["measurementNumber"]).DefaultIfEmpty().Max() + 1;
            medicoes.Add(new JObject { ["measurementNumber"] = numero, ["measurementDate"] = corpo["measurementDate"], ["items"] = corpo["items"] });
            return new JObject { ["buildingId"] = Obra(obra)["id"], ["measurementNumber"] = numero };
        }

        private class Erro : Exception
        {
            public Erro(int status, string developerMessage, string clientMessage = null) : base(developerMessage)
            {
                Status = status;
                ClientMessage = clientMessage ?? developerMessage;
            }

            public int Status { get; }
            public string ClientMessage { get; }
        }
    }
}
