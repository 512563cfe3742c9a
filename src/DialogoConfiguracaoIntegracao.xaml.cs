/*
 * Window for editing the Caldadex integration settings and the obra and unit codes of the active
 * project. Fields start from the stored configuration and the project's codes. The code boxes are
 * locked once the project has tasks. Saving writes the credentials to settings, the configuration
 * file and the project's text fields. Without tasks, it also stores the codes, tests the
 * connection, and then either starts the obra setup or shows the failure in the progress dialog.
 * Closing with unsaved differences asks for confirmation.
 */
using WeltaRel.Common;
using WeltaRel.Config;
using WeltaRel.Project;
using WeltaRel.Properties;
using WeltaRel.CaldadexApi;
using WeltaRel.UseCase;
using System;
using System.Deployment.Application;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WeltaRel
{
    public partial class DialogConfiguracaoIntegracao : Window
    {
        private readonly Microsoft.Office.Interop.MSProject.Project _activeProject;

        public DialogConfiguracaoIntegracao()
        {
            // The configuration file is initialised before InicializaCamposDeIntegracao reads from
            // it.
            ConfigAppService.InicializaArquivo();
            InitializeComponent();
            _activeProject = Globals.ThisAddIn.Application.ActiveProject;
            SelecionaFocusNoInput();
            DesabilistaInputsQuandoPossuiTarefa();
            InicializaCamposDeTexto();
        }

        private void InicializaCamposDeTexto()
        {
            InicializaCamposDeIntegracao();
            ObraTextBox.Text = GetCodigoObra();
            UnidadeConstrutivaTextBox.Text = GetCodigoUnidadeConstrutiva();
        }

        private void InicializaCamposDeIntegracao()
        {
            ConfigApp config = ConfigAppService.RecuperaDadosDeConfiguracao();
            CaldadexUrlTextBox.Text = config.caldadexUrl;
            UsuárioTextBox.Text = config.usuarioApi;
            SenhaApiPasswordBox.Password = config.senhaApi;
        }

        private void DesabilistaInputsQuandoPossuiTarefa()
        {
            ObraTextBox.IsEnabled = !_activeProject.HasTasks();
            UnidadeConstrutivaTextBox.IsEnabled = !_activeProject.HasTasks();
        }

        private void SelecionaFocusNoInput()
        {
            CaldadexUrlTextBox.Focus();
        }

        private string GetCodigoObra()
        {
            long codigoObra = _activeProject.ObraUnidade().CodigoObra;

            // A code of 0 shows as an empty box, while 1234 shows as "1234".
            // GetCodigoUnidadeConstrutiva follows the same rule.
            return codigoObra.Equals(0) ? "" : codigoObra.ToString();
        }

        private string GetCodigoUnidadeConstrutiva()
        {
            long codigoUnidade = _activeProject.ObraUnidade().CodigoUnidade;

            return codigoUnidade.Equals(0) ? "" : codigoUnidade.ToString();
        }

        private void DataWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (HouveAlteracaoNosDados())
            {
                MessageBoxResult messageBoxResult = MessageBox.Show(Properties.Resources.mensagem_cancelar, "Cancelar", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (messageBoxResult == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        private bool HouveAlteracaoNosDados()
        {
            // Compares the boxes with the project's Text1–Text3 and with the codes formatted as in
            // GetCodigoObra, so an empty box matches a stored 0.
            if ((_activeProject.Text1 != CaldadexUrlTextBox.Text) || (_activeProject.Text2 != UsuárioTextBox.Text) || (_activeProject.Text3 != SenhaApiPasswordBox.Password) || (GetCodigoObra() != ObraTextBox.Text) || (GetCodigoUnidadeConstrutiva() != UnidadeConstrutivaTextBox.Text))
            {
                return true;
            }
            return false;
        }

        private async void OnClickSalvar(object sender, RoutedEventArgs e)
        {
            BotaoSalvar.IsEnabled = false;
            DialogoTestarConexaoViewModel viewModel = new DialogoTestarConexaoViewModel();
            // Integration data is saved for every project. The codes and the connection test
            // follow only when the project has no tasks, matching the locked code boxes.
            SalvaDadosDeIntegracao();

            if (_activeProject.HasTasks())
            {
                Close();
                return;
            }

            SalvaDadosDeObra();
            // Built from the text fields SalvaDadosDeIntegracao has just written, so it carries
            // the values from the boxes.
            ConfigApp config = new ConfigApp(_activeProject.Text1, _activeProject.Text2, _activeProject.Text3);
            
            TesteConexao testeConexao = new TesteConexao(viewModel, config);

            if (await testeConexao.PossuiConexao())
            {
                Close();
                new ConfigurarObraUseCase().Iniciar();
            }
            else
            {
                Close();
                // The view model given to TesteConexao is shown in the progress dialog.
                // AlertarErro runs only after ShowDialog returns.
                DialogoBarraDeProgresso view = new DialogoBarraDeProgresso(viewModel);
                view.ShowDialog();
                viewModel.AlertarErro();
            }

            BotaoSalvar.IsEnabled = true;
        }

        private void SalvaDadosDeObra()
        {
            try
            {
                CaldadexService.GetInstance().UpdateWebClient(ConfigAppService.RecuperaDadosDeConfiguracao());
                // An empty box stores 0, and other text is trimmed and parsed. A parse failure
                // jumps to the catch, which logs it and skips the remaining steps.
                _activeProject.Number1 = ObraTextBox.Text.Equals("") ? 0 : double.Parse(ObraTextBox.Text.Trim());
                _activeProject.Number2 = UnidadeConstrutivaTextBox.Text.Equals("") ? 0 : double.Parse(UnidadeConstrutivaTextBox.Text.Trim());
                ConfigObraUnidadeService.InicializaArquivo();
                // Number1 and Number2 are doubles, so they are cast back to long for the codes.
                ConfigObraUnidadeService.SetObraUnidade(new ObraUnidade() { CodigoObra = (long)_activeProject.Number1, CodigoUnidade = (long)_activeProject.Number2 });
            }
            catch (Exception excecao)
            {
                ConfigAppService.SalvaErroEmArquivo(excecao.Message, excecao.StackTrace);
            }
        }

        private void SalvaDadosDeIntegracao()
        {
            // The same three values go to user settings, the configuration file and the project's
            // Text1–Text3. Settings.Default.Save then persists the settings.
            Settings.Default.caldadexUrl = CaldadexUrlTextBox.Text;
            Settings.Default.usuarioApi = UsuárioTextBox.Text;
            Settings.Default.senhaApi = SenhaApiPasswordBox.Password;

            ConfigAppService.AtualizaDadosDeIntegracao(CaldadexUrlTextBox.Text, UsuárioTextBox.Text, SenhaApiPasswordBox.Password);

            _activeProject.Text1 = CaldadexUrlTextBox.Text;
            _activeProject.Text2 = UsuárioTextBox.Text;
            _activeProject.Text3 = SenhaApiPasswordBox.Password;

            Settings.Default.Save();
        }

        private void OnClickTestarConexão(object sender, RoutedEventArgs e)
        {
            DialogoTestarConexaoViewModel viewModel = new DialogoTestarConexaoViewModel();
            // Read into plain strings before the asynchronous test starts, so the test does not
            // touch the controls.
            string dominio = CaldadexUrlTextBox.Text;
            string usuário = UsuárioTextBox.Text;
            string senha = SenhaApiPasswordBox.Password;

            ExecutarFuncoesHelper.ExecutarAsync(async () =>
            {
                await new TesteConexao(viewModel, new ConfigApp(dominio, usuário, senha)).IniciarTeste();
            });


            // Opens without waiting for the test and shares its view model.
            new DialogoTestarConexão(viewModel).ShowDialog();
        }

        private static string GetPublishedVersion()
        {
            // ClickOnce installs report the deployment version; otherwise the executing assembly's
            // version is used.
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                return ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();
            }
            else return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // [^0-9]+ matches any non-digit, and Handled = true rejects that typed text: "7" is
            // accepted, while "-" is rejected.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
