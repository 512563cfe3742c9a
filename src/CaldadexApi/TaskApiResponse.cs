/*
 * Holds one task from a paged response. The dates and the duration are nullable, for values that
 * may be absent.
 */
using System;
using System.Collections.Generic;

namespace WeltaRel.CaldadexApi
{
    class TaskApiResponse
    {
        public int id { get; set; }
        public string presentationId { get; set; }
        public string description { get; set; }
        public int level { get; set; }
        public DateTime? startDate { get; set; }
        public DateTime? finishDate { get; set; }
        public int? duration { get; set; }
        public string summary { get; set; }
        public string location { get; set; }
        public string unitOfMeasure { get; set; }
        public string quantity { get; set; }

        public List<Predecessora> predecessors { get; set; }

        /// <summary>
        /// A field, not a property; it starts at 0 rather than null.
        /// </summary>
        public double cumulativePercentage = 0;
    }
}
