/*
 * Error window: a UseCaseFlowException fills the title, label and text from its own fields, while
 * any other exception shows its message followed by its stack trace.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WeltaRel.UseCase;

namespace WeltaRel
{
    public partial class DialogoErro : Window
    {
        public DialogoErro(Exception exception)
        {
            InitializeComponent();
            FillValues(exception);
        }

        private void FillValues(Exception exception)
        {
            if (exception is UseCaseFlowException exceptionFlow)
            {
                // Only this branch changes the title and label; other exceptions keep whatever the
                // window starts with.
                Window.Title = "Atenção";
                Label.Content = exceptionFlow.Label;
                TextoErro.Text = exceptionFlow.Mensagem;
            }
            else
            {
                TextoErro.Text = exception.Message + "\n" + exception.StackTrace;
            }
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
