namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// The RAS device an entry dials through, e.g. type "vpn".
    /// </summary>
    public class VpnDevice
    {
        public VpnDevice(string type, string name)
        {
            Type = type;
            Name = name;
        }

        public string Type { get; private set; }
        public string Name { get; private set; }
    }
}
