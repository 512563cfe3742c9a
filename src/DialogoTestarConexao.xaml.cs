/*
 * Connection-test window bound to the given view model, with its progress bar shown full from the
 * start.
 */
using System.Windows;

namespace WeltaRel
{
    public partial class DialogoTestarConexão : Window
    {
        public DialogoTestarConexão(DialogoTestarConexaoViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            Progress.Value = Progress.Maximum;
        }
    }
}
