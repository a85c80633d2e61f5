namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// VPN_STRATEGY values of RASENTRY.dwVpnStrategy; a plain name means that protocol only.
    /// </summary>
    public enum VpnStrategy
    {
        Default = 0,
        Pptp = 1,
        PptpFirst = 2,
        L2tp = 3,
        L2tpFirst = 4,
        Sstp = 5,
        SstpFirst = 6,
        Ikev2 = 7,
        Ikev2First = 8
    }

    /// <summary>
    /// The VPN types the user can prefer; the values are those of VpnStrategy.
    /// </summary>
    public enum VpnStrategyUi
    {
        PPTP = VpnStrategy.Pptp,
        L2TP = VpnStrategy.L2tp,
        Ikev2 = VpnStrategy.Ikev2
    }

    public enum VpnState
    {
        Connected,
        Disconnected
    }
}
