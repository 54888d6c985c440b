using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class LeadTarget
    {
        public string Url { get; set; }
        public string Name { get; set; }
    }

    public class Lead
    {
        public string Url { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Postal { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Coordinates are kept as text, so nothing here parses them or checks their range.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string OpenHours { get; set; }
        public string Photo { get; set; }
        public string Search { get; set; }
        public string Category { get; set; }

        /// <summary>Below 2: not yet saved to the store.</summary>
        public int Progres { get; set; }
    }

    public class Log
    {
        public DateTime Date { get; set; }
        public string Type { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// The leads of a session.
    /// </summary>
    public class AppResult
    {
        /// <summary>
        /// This is the list given to the constructor, not a copy, so AddData also changes the
        /// caller's list.
        /// </summary>
        public List<Lead> Datas { get; }

        public AppResult(List<Lead> datas)
        {
            // A null list is stored as given, and AddData then throws NullReferenceException.
            Datas = datas;
        }

        public void AddData(Lead lead)
        {
            Datas.Add(lead);
        }
    }
}
