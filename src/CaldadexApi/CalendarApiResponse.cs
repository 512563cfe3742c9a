/*
 * Holds project start and finish dates, plus flags for whether Saturdays and Sundays count as
 * working days.
 */
using System;

namespace WeltaRel.CaldadexApi
{
    class CalendarApiResponse
    {
        public DateTime ProjectStartDate { get; set; }
        public DateTime ProjectFinishDate { get; set; }
        public bool ConsiderSaturdaysAsWorkingDay { get; set; }
        public bool ConsiderSundaysAsWorkingDay { get; set; }
    }
}
