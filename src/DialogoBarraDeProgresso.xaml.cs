/*
 * Modal window bound to a DialogoBarraDeProgressoViewModel. Its OK button calls the view model's
 * Retry when Status is Falha, and otherwise closes the dialog with a true result. When Status
 * turns Encerrado, the window is re-enabled and closed with a false result. While the window is
 * disabled, close attempts are cancelled.
 */
using System.ComponentModel;
using System.Windows;

namespace WeltaRel
{
    public partial class DialogoBarraDeProgresso : Window
    {
        public DialogoBarraDeProgresso(DialogoBarraDeProgressoViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
            viewModel.PropertyChanged += View_OnViewModelStatusChanged;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogoBarraDeProgressoViewModel model = (DialogoBarraDeProgressoViewModel)this.DataContext;

            if (model.Status == DialogoBarraDeProgressoViewModel.StatusDaOperacao.Falha)
            {
                model.Retry();
            }
            else
            {
                this.DialogResult = true;
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!this.IsEnabled)
            {
                e.Cancel = true;
            }
        }

        protected void View_OnViewModelStatusChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Status"))
            {
                DialogoBarraDeProgressoViewModel model = (DialogoBarraDeProgressoViewModel)this.DataContext;
                if (model.Status.Equals(DialogoBarraDeProgressoViewModel.StatusDaOperacao.Encerrado))
                {
                    // IsEnabled is restored first because assigning DialogResult closes the
                    // window, and Window_Closing would cancel that close while the window is
                    // disabled.
                    this.IsEnabled = true;
                    this.DialogResult = false;
                }
            }
        }
    }
}
