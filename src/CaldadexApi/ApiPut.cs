/*
 * Data holder with an id, description, level, dates kept as strings, and a list of Predecessora
 * links.
 */
using System.Collections.Generic;

namespace WeltaRel.CaldadexApi
{
    class ApiPut
    {
        public string id { get; set; }
        public string description { get; set; }
        public int level { get; set; }
        public string startDate { get; set; }
        public string finishDate { get; set; }

        public List<Predecessora> predecessors { get; set; }
    }

}
