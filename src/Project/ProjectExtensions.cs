/*
 * Extension methods on an MS Project document that read the Caldadex work and unit codes from its
 * Number1 and Number2 fields and derive values from them.
 */
using WeltaRel.CaldadexApi;
using System;
using System.Reflection;

namespace WeltaRel.Project
{
    static class ProjectExtensions
    {
        public static ObraUnidade ObraUnidade(this Microsoft.Office.Interop.MSProject.Project project)
        {
            return new ObraUnidade()
            {
                CodigoObra = (long)project.Number1,
                CodigoUnidade = (long)project.Number2
            };
        }

        public static string NomeCalendario(this Microsoft.Office.Interop.MSProject.Project project)
        {
            // Uses only the work code, so a Number1 of 42 gives Caldadex Obra 42 and every unit of
            // one work shares the same calendar name.
            return $"Caldadex Obra {(long)project.Number1}";
        }

        public static DateTime ReferenciaTemporalInicial(this Microsoft.Office.Interop.MSProject.Project project)
        {
            // Returns the same fixed day whatever the project; only the hours differ, 9:00 here
            // and 17:00 in ReferenciaTemporalFinal.
            return new DateTime(2000, 1, 1, 9, 0, 0);
        }

        public static DateTime ReferenciaTemporalFinal(this Microsoft.Office.Interop.MSProject.Project project)
        {
            return new DateTime(2000, 1, 1, 17, 0, 0);
        }

        /// <summary>
        /// The project counts as configured only when both codes are non-zero.
        /// </summary>
        public static bool IsObraConfigurada(this Microsoft.Office.Interop.MSProject.Project project)
        {
            var obraUnidade = project.ObraUnidade();
            return obraUnidade.CodigoObra != 0 && obraUnidade.CodigoUnidade != 0;
        }

        public static bool HasTasks(this Microsoft.Office.Interop.MSProject.Project project)
        {
            return project.Tasks.Count > 0;
        }

        public static string AddInVersion(this Microsoft.Office.Interop.MSProject.Project project)
        {
            // Version of the running add-in assembly; the project argument is not read.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
