/*
 * Keeps per-job state in a JSON file whose folder comes from the active project at each call: its
 * Text1, then the job and unit codes from ObraUnidade(). The folder is under machine-wide
 * application data, so every user of the machine shares it. InicializaArquivo must run before any
 * reader, since each setter reads the whole file, changes one field and writes it all back.
 */
using WeltaRel.Project;
using WeltaRel.CaldadexApi;
using System;
using System.Collections.Generic;
using System.IO;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace WeltaRel.Config
{
    class ConfigObraUnidadeService
    {
        public static string GetCaminho()
        {
            MSProject.Project projetoAtivo = Globals.ThisAddIn.Application.ActiveProject;
            long obra = projetoAtivo.ObraUnidade().CodigoObra;
            long unidade = projetoAtivo.ObraUnidade().CodigoUnidade;
            // For Text1 "abc", obra 12 and unidade 3 the path ends in CaldadexProject/abc/12/3;
            // switching the active project changes which file every method here touches.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CaldadexProject/" + projetoAtivo.Text1 + "/" + obra + "/" + unidade);
        }

        public static string GetCaminhoObraConfigArquivo()
        {
            return GetCaminho() + "/config.json";
        }

        public static void InicializaArquivo()
        {
            if (!Directory.Exists(GetCaminho()))
            {
                Directory.CreateDirectory(GetCaminho());
            }
            if (!File.Exists(GetCaminhoObraConfigArquivo()))
            {
                ConfigObraUnidade config = new ConfigObraUnidade();
                SalvaNoArquivo(config);
            }

        }

        private static void SalvaNoArquivo(ConfigObraUnidade config)
        {
            File.WriteAllText(GetCaminhoObraConfigArquivo(), Newtonsoft.Json.JsonConvert.SerializeObject(config));
        }

        private static ConfigObraUnidade RecuperaArquivo()
        {
            string textoJSON = File.ReadAllText(GetCaminhoObraConfigArquivo());
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigObraUnidade>(textoJSON);
        }

        /// <summary>
        /// Duplicates are kept: List.Add doesn't check, so copying id 7 twice stores [7, 7].
        /// </summary>
        public static void SetNovaTarefaCopiada(int idDaTarefa)
        {
            ConfigObraUnidade arquivo = RecuperaArquivo();
            arquivo.tarefasCopiadas.Add(idDaTarefa);
            SalvaNoArquivo(arquivo);
        }

        public static void SetObraUnidade(ObraUnidade obraUnidade)
        {
            ConfigObraUnidade arquivo = RecuperaArquivo();
            arquivo.obraUnidade = obraUnidade;
            SalvaNoArquivo(arquivo);
        }

        /// <summary>
        /// Returns the list read from the file, not a live view; changing it leaves the file as it
        /// was.
        /// </summary>
        public static List<int> GetNovasTarefasCopiadas()
        {
            return RecuperaArquivo().tarefasCopiadas;
        }

        public static ObraUnidade getObraUnidade()
        {
            ConfigObraUnidade arquivo = RecuperaArquivo();
            CriaArquivoSeNaoExiste(arquivo);
            return arquivo.obraUnidade;
        }

        private static void CriaArquivoSeNaoExiste(ConfigObraUnidade config)
        {
            // A CodigoObra of 0 counts as not set: the first read fills it from the active project
            // and saves it, and later reads return the stored value.
            if (config.obraUnidade.CodigoObra.Equals(0L))
            {
                config.obraUnidade = Globals.ThisAddIn.Application.ActiveProject.ObraUnidade();
                SalvaNoArquivo(config);
            }
        }

        public static void LimpaTarefasCopiadas()
        {
            ConfigObraUnidade config = RecuperaArquivo();
            config.tarefasCopiadas.Clear();
            SalvaNoArquivo(config);
        }
    }
}
