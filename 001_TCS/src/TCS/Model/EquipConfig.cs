/*
 * Plain data holders: one named configuration entry with its string value, and a set of serial
 * port parameters.
 */
namespace TCS.Model
{
    public class EquipConfig
    {
        public EquipConfig()
        {
        }

        public int ID { get; set; }
        public string EquipConfigName { get; set; }
        public string EquipConfigValue { get; set; }
    }

    /// <summary>
    /// Holds values only; nothing here opens a port or checks the numbers, so callers must do that.
    /// </summary>
    public class ComSet
    {
        public ComSet()
        {
        }

        public string ComPortName
        {
            get; set;
        }
        public int ComDataBits
        {
            get; set;
        }
        public int ComBaudRate
        {
            get; set;
        }
        public int ComStopBit
        {
            get; set;
        }
    }
}
