/*
 * Listing report row with extra string-typed columns.
 */
using CsvHelper.Configuration.Attributes;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity.ViewData
{
    /// <summary>
    /// NotMapped excludes this type from the Entity Framework model, so it is used for reading the
    /// report without getting a table of its own.
    /// </summary>
    [NotMapped]
    public class ListingReportViewData : ListingReport
    {
        /// <summary>
        /// "2016-04-25 01:12:15 PDT",
        /// </summary>
        [Name("open-date")]
        public string OpenDateStr { get; set; }

        /// <summary>
        /// 转字符串
        /// </summary>
        [Name("add-delete")]
        public string AddDeleteStr { get;set; }
    }
}
