/*
 * Pairs a table name with its last modified date, which may be null.
 */
using System;

namespace CoreLogic.Models.Data
{
    public class TableDateResult
    {
        public string TableName;
        public DateTime? ModifiedDate;
    }
}
