using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace WeltaRel
{
    public partial class FaixaOpcoes : RibbonBase
    {
        internal RibbonTab tab1;
        internal RibbonGroup group1;
        internal RibbonButton buttonConfigGlobal;
        internal RibbonButton button1;
        internal RibbonButton button2;
        internal RibbonButton button3;
        internal RibbonSeparator separator1;
        internal RibbonSeparator separator3;

        private System.ComponentModel.IContainer components = null;

        public FaixaOpcoes()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            tab1 = Factory.CreateRibbonTab();
            group1 = Factory.CreateRibbonGroup();
            buttonConfigGlobal = Factory.CreateRibbonButton();
            separator1 = Factory.CreateRibbonSeparator();
            button1 = Factory.CreateRibbonButton();
            button2 = Factory.CreateRibbonButton();
            separator3 = Factory.CreateRibbonSeparator();
            button3 = Factory.CreateRibbonButton();
            tab1.SuspendLayout();
            group1.SuspendLayout();
            SuspendLayout();

            tab1.ControlId.ControlIdType = RibbonControlIdType.Office;
            tab1.Groups.Add(group1);
            tab1.Label = "Caldadex";
            tab1.Name = "tab1";

            group1.Items.Add(buttonConfigGlobal);
            group1.Items.Add(separator1);
            group1.Items.Add(button1);
            group1.Items.Add(button2);
            group1.Items.Add(separator3);
            group1.Items.Add(button3);
            group1.Name = "group1";

            buttonConfigGlobal.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            buttonConfigGlobal.Image = Properties.Resources.configurarObra;
            buttonConfigGlobal.Label = "Configurar Obra";
            buttonConfigGlobal.Name = "buttonConfigGlobal";
            buttonConfigGlobal.ShowImage = true;
            buttonConfigGlobal.Click += new RibbonControlEventHandler(OnClickConfiguraçãoGlobal);

            separator1.Name = "separator1";

            button1.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            button1.Image = Properties.Resources.receberTarefa;
            button1.Label = "Esta Escondido (Receber Tarefas)";
            button1.Name = "button1";
            button1.ShowImage = true;
            button1.Visible = false;
            button1.Click += new RibbonControlEventHandler(OnClickCarregarTarefas);

            button2.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            button2.Image = Properties.Resources.enviarTarefa;
            button2.Label = "Enviar Tarefas";
            button2.Name = "button2";
            button2.ShowImage = true;
            button2.Click += new RibbonControlEventHandler(OnClickEnviarTarefas);

            separator3.Name = "separator3";

            button3.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            button3.Image = Properties.Resources.enviarAcompanhamento;
            button3.Label = "Enviar Acompanhamento";
            button3.Name = "button3";
            button3.ShowImage = true;
            button3.Click += new RibbonControlEventHandler(OnClickEnviarAcompanhamento);

            Name = "FaixaOpcoes";
            RibbonType = "Microsoft.Project.Project";
            Tabs.Add(tab1);
            Load += new RibbonUIEventHandler(FaixaOpções_Load);
            tab1.ResumeLayout(false);
            tab1.PerformLayout();
            group1.ResumeLayout(false);
            group1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
