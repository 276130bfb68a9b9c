using System.Threading.Tasks;

namespace CoreLogic.Interfaces
{
    /// <summary>
    /// The platform's location reader: one fix for a scheduled event, or null without one.
    /// </summary>
    public interface IGPSData
    {
        /// <summary>
        /// Callers must handle a null result when no fix is available.
        /// </summary>
        Task<IGPSLocationData> GetGPS(string scheduledEventAltId);
    }
}
