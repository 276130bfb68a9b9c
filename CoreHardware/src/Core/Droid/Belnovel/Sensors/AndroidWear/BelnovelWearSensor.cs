namespace Core.Droid.Belnovel.Sensors.AndroidWear
{
    /// <summary>
    /// A sensor of the watch, as AndroidWearDevice lists them.
    /// </summary>
    public class BelnovelWearSensor
    {
    }
}
