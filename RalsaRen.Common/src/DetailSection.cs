/*
 * Groups Detail pairs under a section name; a new section starts with an empty name and an empty,
 * non-null list, so callers can add details straight away.
 */
using System.Collections.Generic;
using HtmlAgilityPack;

namespace RalsaRen.Common
{
    /// <summary>
    /// This class contains informations for a detail section.
    /// </summary>
    public class DetailSection
    {
        private string _detailSectionName;
        private List<Detail> _details;

        public string DetailSectionName
        {
            get { return _detailSectionName; }
            set { _detailSectionName = value; }
        }

        public List<Detail> Details
        {
            get { return _details; }
            set { _details = value; }
        }

        public DetailSection()
        {
            _detailSectionName = string.Empty;
            _details = new List<Detail>();
        }
    }
}
