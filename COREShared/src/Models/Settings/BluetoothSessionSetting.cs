/*
 * Describes a named session as a list of sets. Each set has a name, a time value and a list of
 * commands, and each command is paired with its acknowledgement.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace COREShared.Models.Settings
{
    public class BluetoothSessionSetting
    {
        public string SessionName { get; set; }
        public List<Set> Sets { get; set; }
    }

    public class Set
    {
        public string SetName { get; set; }
        public int Time { get; set; }
        public List<Command> Commands { get; set; }
    }

    public class Command
    {
        /// <summary>
        /// Maps to the JSON key Command, because a C# member cannot share its enclosing class's
        /// name.
        /// </summary>
        [JsonProperty("Command")]
        public string Cmd { get; set; }
        public string Acknowledgement { get; set; }
    }
}
