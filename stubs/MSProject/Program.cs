// Stand-in for Microsoft Project's window: it opens a blank project, loads the add-in as Project's
// add-in host does, prints the ribbon it got, then clicks the button whose label is typed and
// prints the project. The add-in's dialogs are WPF, which Mono cannot run: a click that ends in one
// prints the error.
using System;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Tools.Ribbon;
using WeltaRel;

namespace MSProjectStub
{
    public static class Program
    {
        public static void Main()
        {
            var application = new ProjectApplication();
            var addIn = new ThisAddIn(new Microsoft.Office.Tools.Factory(), application);
            var ribbons = addIn.CreateRibbonObjects();
            addIn.Startup();
            foreach (var ribbon in ribbons)
            {
                ribbon.OnLoad();
            }
            var buttons = ribbons.SelectMany(ribbon => ribbon.Tabs).SelectMany(tab => tab.Groups).SelectMany(group => group.Items).OfType<RibbonButton>().ToList();
            foreach (var tab in ribbons.SelectMany(ribbon => ribbon.Tabs))
            {
                Console.WriteLine($"Tab \"{tab.Label}\"");
                foreach (var button in tab.Groups.SelectMany(group => group.Items).OfType<RibbonButton>())
                {
                    Console.WriteLine($"  [{button.Label}]" + (button.Visible ? "" : " (hidden)"));
                }
            }
            Console.WriteLine("Type a button's label to click it.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var clicked = buttons.FirstOrDefault(button => button.Label == line.Trim());
                if (clicked == null)
                {
                    Console.WriteLine($"No button \"{line.Trim()}\".");
                    continue;
                }
                try
                {
                    clicked.PerformClick();
                }
                catch (System.Exception e)
                {
                    Console.WriteLine($"Error: {e.GetType().Name}: {e.Message}");
                }
                PrintProject(application.ActiveProject);
            }
        }

        private static void PrintProject(Project project)
        {
            Console.WriteLine("ID\tLevel\tName\tText30\tStart\tFinish\t% Complete\tPredecessors");
            foreach (ProjectTask task in project.Tasks)
            {
                Console.WriteLine($"{task.ID}\t{task.OutlineLevel}\t{task.Name}\t{task.Text30}\t{task.Start:yyyy-MM-dd HH:mm}\t{task.Finish:yyyy-MM-dd HH:mm}\t{task.PercentComplete}%\t{task.Predecessors}");
            }
            Console.WriteLine("Base calendars: " + string.Join(", ", project.BaseCalendars.Cast<Calendar>().Select(calendar => calendar.Name)));
        }
    }
}
