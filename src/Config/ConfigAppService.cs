/*
 * Resolves the integration URL, API user and API password, and stores them as JSON in a per-user
 * folder next to a text error log. InicializaArquivo creates that folder and a file holding three
 * nulls, so it must run before any file read, update or log write. RecuperaDadosDeConfiguracao
 * tries the active project's Text1 to Text3, then the application settings, then the file, and
 * logs any exception before falling back.
 */
using System;
using System.IO;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace WeltaRel.Config
{
    /// <summary>
    /// Static helpers over a single per-user JSON file holding the integration address and API
    /// credentials, plus an append-only text error log.
    /// </summary>
    class ConfigAppService
    {
        private readonly static Properties.Settings configuracaoPadrao = Properties.Settings.Default;
        public static void InicializaArquivo()
        {
            if (!Directory.Exists(GetCaminho()))
            {
                Directory.CreateDirectory(GetCaminho());
            }
            if (!File.Exists(GetCaminhoObraConfigArquivo()))
            {
                // Newtonsoft.Json writes null properties by default, so the new file still lists
                // all three keys, each null.
                ConfigApp config = new ConfigApp(null, null, null);
                SalvaNoArquivo(config);
            }

        }

        public static void SalvaErroEmArquivo(string mensagemErro, string stackTrace)
        {
            string texto = "";
            // The whole log is read and rewritten with the new entry last; before the first error
            // there is no file, so the text starts empty.
            if (File.Exists(GetCaminhoLogCaldadex()))
            {
                texto = File.ReadAllText(GetCaminhoLogCaldadex());
            }
            // One line per entry: local time, message and stack trace, separated by dashes; a null
            // stack trace prints as nothing.
            texto += string.Format("{0} - {1}  - {2} \n", DateTime.Now, mensagemErro, stackTrace);
            File.WriteAllText(GetCaminhoLogCaldadex(), texto);
        }

        public static void AtualizaDadosDeIntegracao(string caldadexUrl, string usuarioApi, string senhaApi)
        {

            // File.ReadAllText throws if the file is missing; all three values are replaced
            // together.
            ConfigApp config = RecuperaArquivo();
            config.caldadexUrl = caldadexUrl;
            config.usuarioApi = usuarioApi;
            config.senhaApi = senhaApi;

            SalvaNoArquivo(config);
        }

        public static ConfigApp RetornaArquivoDeConfiguracao()
        {
            return RecuperaArquivo();
        }

        /// <summary>
        /// Every path returns a new ConfigApp, so a caller's changes are neither saved nor seen by
        /// later calls.
        /// </summary>
        public static ConfigApp RecuperaDadosDeConfiguracao()
        {
            try
            {
                MSProject.Project projetoAtivo = Globals.ThisAddIn.Application.ActiveProject;
                // Text1 alone decides: when it is not empty, Text2 and Text3 are used even if they
                // are empty.
                if (projetoAtivo.Text1 != "")
                {
                    return new ConfigApp(projetoAtivo.Text1, projetoAtivo.Text2, projetoAtivo.Text3);
                }
                else
                {
                    // A filled caldadexUrl in the settings wins over the file, even over values
                    // saved with AtualizaDadosDeIntegracao.
                    if (configuracaoPadrao.caldadexUrl != "")
                    {
                        return new ConfigApp(configuracaoPadrao.caldadexUrl, configuracaoPadrao.usuarioApi, configuracaoPadrao.senhaApi);
                    }
                    else
                    {
                        ConfigApp config = RetornaArquivoDeConfiguracao();
                        return new ConfigApp(config.caldadexUrl, config.usuarioApi, config.senhaApi);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the try, such as one from reaching the active project, is
                // logged, and the lookup starts over at the settings, skipping the project.
                SalvaErroEmArquivo(ex.Message, ex.StackTrace);
                if (configuracaoPadrao.caldadexUrl != "")
                {
                    return new ConfigApp(configuracaoPadrao.caldadexUrl, configuracaoPadrao.usuarioApi, configuracaoPadrao.senhaApi);
                }
                else
                {
                    ConfigApp config = RetornaArquivoDeConfiguracao();
                    return new ConfigApp(config.caldadexUrl, config.usuarioApi, config.senhaApi);
                }
            }

        }

        private static void SalvaNoArquivo(ConfigApp config)
        {
            File.WriteAllText(GetCaminhoObraConfigArquivo(), Newtonsoft.Json.JsonConvert.SerializeObject(config));
        }

        private static ConfigApp RecuperaArquivo()
        {
            string textoJSON = File.ReadAllText(GetCaminhoObraConfigArquivo());
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigApp>(textoJSON);
        }

        private static string GetCaminho()
        {
            // The folder is the user's own, not shared by the machine's users, since the file holds
            // the API password.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CaldadexProject/");
        }

        private static string GetCaminhoObraConfigArquivo()
        {
            return GetCaminho() + "/config.json";
        }

        private static string GetCaminhoLogCaldadex()
        {
            return GetCaminho() + "/caldadex-log.txt";
        }
    }

    /// <summary>
    /// The lowercase property names are the JSON keys; with only the three-argument constructor,
    /// Newtonsoft.Json builds instances through it, matching keys to parameter names.
    /// </summary>
    class ConfigApp
    {
        public string caldadexUrl { get; set; }
        public string usuarioApi { get; set; }
        public string senhaApi { get; set; }


        public ConfigApp(string caldadexUrl, string usuarioApi, string senhaApi)
        {
            this.caldadexUrl = caldadexUrl;
            this.usuarioApi = usuarioApi;
            this.senhaApi = senhaApi;

        }
    }
}
