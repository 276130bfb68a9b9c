/*
 * Defines a compensation option with an optional amount and completion threshold percentage,
 * optionally tied to a study by an indexed key.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class CompensationMode : SQLiteTable, ISQLiteFromServer
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime ModifiedDate { get; set; }
        public decimal? Amount { get; set; }
        public decimal? CompletionThresholdPercentage { get; set; }
        [Indexed]
        public int? StudyId { get; set; }

        [Ignore]
        public virtual Study Study { get; set; }
    }
}
