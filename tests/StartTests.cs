/*
 * Creates the add-in over a stub Project application and checks its ribbon's single tab, which
 * buttons are visible or hidden, and that Globals holds the same application.
 */
using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using MSProjectStub;
using Xunit;

namespace WeltaRel.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheRibbonShowsTheCaldadexTabWithItsJobs()
        {
            var application = new ProjectApplication();
            var addIn = new ThisAddIn(new Microsoft.Office.Tools.Factory(), application);
            // Single fails the test if more than one ribbon or tab is created.
            var tab = addIn.CreateRibbonObjects().Single().Tabs.Single();
            var buttons = tab.Groups.SelectMany(group => group.Items).OfType<RibbonButton>().ToList();

            Assert.Equal("Caldadex", tab.Label);
            // The sequence comparison is ordered, so reordering the visible buttons also fails.
            Assert.Equal(new[] { "Configurar Obra", "Enviar Tarefas", "Enviar Acompanhamento" }, buttons.Where(button => button.Visible).Select(button => button.Label));
            Assert.Contains(buttons, button => !button.Visible && button.Label.Contains("Receber Tarefas"));
            Assert.Same(application, Globals.ThisAddIn.Application);
        }
    }
}
