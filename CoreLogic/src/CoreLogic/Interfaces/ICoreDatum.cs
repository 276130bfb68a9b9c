using System;

namespace CoreLogic
{
    /// <summary>
    /// An item that CoreDBContext.QueueDatum batches and inserts into its own type's table.
    /// </summary>
    public interface ICoreDatum
    {
        /// <summary>
        /// Must stay fixed per item; Interaction assigns it at construction.
        /// </summary>
        Guid GUID { get; }
        DateTime Timestamp { get; }
    }
}
