/*
 * One dated entry with a description; FolgasApiResponse pages these.
 */
using System;

namespace WeltaRel.CaldadexApi
{
    class FolgaApiResponse
    {
        public DateTime Date { get; set; }
        public string description { get; set; }
    }
}
