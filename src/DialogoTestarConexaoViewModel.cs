/*
 * View model for the connection-test dialog, which opens in an error state pointing the user to
 * Configurar Obra > Testar Conexão. It keeps log lines keyed by line number and rebuilds TextoLog
 * from them on every change. Concluir clears the running flag and sets the progress.
 */
using WeltaRel.Common;
using System.Collections.Generic;
using System.Linq;

namespace WeltaRel
{
    public class DialogoTestarConexaoViewModel : DialogoBarraDeProgressoViewModel, ILogStatus
    {
        private const string CorBarraProgressoErro = "#FFFF0017";

        private bool _running = true;
        private string _textoLog = "TextoLog";
        private readonly SortedDictionary<int, string> linhas = new SortedDictionary<int, string>();

        public DialogoTestarConexaoViewModel()
        {
            Progresso = 0;
            TituloJanela = "Erro ao configurar obra";
            TextoVisivel = "Verifique os dados da Conexão API clicando em Configurar Obra > Testar Conexão.";
            CorBarraProgresso = CorBarraProgressoErro;
            TextoBotaoSucesso = "Fechar";
        }

        public bool Running
        {
            get => _running;
            set
            {
                _running = value;
                OnPropertyChanged("Running");
            }
        }

        public string TextoLog
        {
            get => _textoLog;
            set
            {
                _textoLog = value;
                OnPropertyChanged("TextoLog");
            }
        }

        public void AlterarTextoLinha(int linha, string novoTexto)
        {
            // Setting an existing line number replaces its text instead of adding a second line.
            AdicionaOuAtualiza(linhas, linha, novoTexto);
            MontaTexto();
        }

        public void Concluir()
        {
            Running = false;
            Progresso = 2.0f;
        }

        private void MontaTexto()
        {
            TextoLog = string.Join("\n", linhas.Select(pair => pair.Value));
        }

        public void AlertarErro()
        {
            Concluir();
        }

        private static void AdicionaOuAtualiza<T,T2>(SortedDictionary<T,T2> pairs, T key, T2 value)
        {
            if (pairs.ContainsKey(key))
            {
                pairs[key] = value;
            }
            else
            {
                pairs.Add(key, value);
            }
        }

        internal override void Retry()
        {
        }
    }
}
