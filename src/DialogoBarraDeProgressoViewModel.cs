/*
 * Abstract base for progress-dialog view models. It holds the bar colour, window title, visible
 * text, progress value and operation status, and raises change notifications so the bound view
 * follows them. Progresso also works as a phase marker: 0 makes the bar indeterminate, fractions
 * show partial progress, and Concluir sets it to 2, which enables closing. Derived classes supply
 * Retry, which the view calls when Status is Falha.
 */
using WeltaRel.Common;
using System.Runtime.CompilerServices;

namespace WeltaRel
{
    public abstract class DialogoBarraDeProgressoViewModel : BaseViewModel
    {
        private string _corBarraProgresso;
        private string _tituloJanela;
        private float _progresso;
        private StatusDaOperacao _status;
        /// <summary>
        /// Derived classes compute Progresso as Current / Max. Max starts at 1, so that ratio has a
        /// non-zero divisor before a real total is set.
        /// </summary>
        internal float Current = 0;
        internal int Max = 1;
        /// <summary>
        /// These are plain fields, so changing them raises no notification. TextoBotao picks them
        /// up the next time a Status change is announced.
        /// </summary>
        public string TextoBotaoSucesso = "";
        public string TextoBotaoFalha = "";
        private string _textoVisivel = "";
        public bool Indeterminate { get => Progresso == 0; }
        public bool LiberaBotaoFechar { get => Progresso == 2; }

        public string CorBarraProgresso
        {
            get => _corBarraProgresso;
            set
            {
                _corBarraProgresso = value;
                OnPropertyChanged();
            }
        }

        public string TituloJanela
        {
            get => _tituloJanela;
            set
            {
                _tituloJanela = value;
                OnPropertyChanged();
            }
        }

        public float Progresso
        {
            get => _progresso;
            set
            {
                _progresso = value;
                OnPropertyChanged();
                // Indeterminate and LiberaBotaoFechar are computed from Progresso, so their
                // bindings are refreshed here as well.
                OnPropertyChanged(nameof(Indeterminate));
                OnPropertyChanged(nameof(LiberaBotaoFechar));
            }
        }
        public string TextoVisivel
        {
            get => _textoVisivel;
            set
            {
                _textoVisivel = value;
                OnPropertyChanged();
            }
        }

        public StatusDaOperacao Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged();
                // TextoBotao is derived from Status, so its binding is refreshed on every status
                // change.
                OnPropertyChanged("TextoBotao");
            }
        }
        public string TextoBotao
        {
            get
            {
                string text = "";

                // Example: Falha shows TextoBotaoFalha, Encerrado shows the fixed close label, and
                // the other three states share TextoBotaoSucesso.
                switch (Status)
                {
                    case StatusDaOperacao.NaoIniciada:
                    case StatusDaOperacao.EmExecucao:
                    case StatusDaOperacao.Sucesso:
                        text = TextoBotaoSucesso;
                        break;

                    case StatusDaOperacao.Falha:
                        text = TextoBotaoFalha;
                        break;

                    case StatusDaOperacao.Encerrado:
                        text = "Fechar";
                        break;
                }

                return text;
            }
        }
        internal abstract void Retry();
        internal void Concluir()
        {
            Progresso = 2;
        }
        public enum StatusDaOperacao
        {
            NaoIniciada,
            EmExecucao,
            Sucesso,
            Falha,
            Encerrado
        }
    }
}
