/*
 * Pairs a work and unit with the task numbers copied so far, whose list starts empty.
 */
using System.Collections.Generic;

namespace WeltaRel.Project
{
    class ConfigObraUnidade
    {
        public CaldadexApi.ObraUnidade obraUnidade { get; set; }
        public List<int> tarefasCopiadas { get; set; }


        public ConfigObraUnidade()
        {
            this.tarefasCopiadas = new List<int>();
        }
    }
}
