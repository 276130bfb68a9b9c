/*
 * Holds uptime and battery level, both kept as strings.
 */
namespace COREShared.Models.JobResultModels
{
    public class SystemUpTimeObject
    {
        public string UpTime { get; set; }
        public string BatteryLevel { get; set; }
    }
}
