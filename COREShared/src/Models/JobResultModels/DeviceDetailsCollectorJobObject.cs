using System;

namespace COREShared.Models.JobResultModels
{
    /// <summary>
    /// Carries device description strings: manufacturer, model, name, platform, version, idiom and
    /// device type. It has no logic of its own.
    /// </summary>
    public class DeviceDetailsCollectorJobObject
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        public string Platform { get; set; }
        public string Version { get; set; }
        public string Idiom { get; set; }
        public string DeviceType { get; set; }
    }
}
