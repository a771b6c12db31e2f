/*
 * Holds one configuration entry as an integer ID with a name string and a value string.
 */
namespace TCS.Models
{
    public class EquipConfig
    {
        public int ID { get; set; }
        public string EquipConfigName { get; set; }
        public string EquipConfigValue { get; set; }
    }
}
