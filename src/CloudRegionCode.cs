using System;

/// <summary>
/// Simple flags to set regions to be used in the PUN Simple Region Selector.
/// This is a Flags enum, so you can binary "add" selected regions.
/// </summary>
[Flags]
public enum CloudRegionFlag
{
    /// <summary>Photon Cloud EU (Amsterdam).</summary>
    eu = 1,

    /// <summary>Photon Cloud US East (N. Virginia).</summary>
    us = 2,

    /// <summary>Photon Cloud Asia (Singapore).</summary>
    asia = 4,

    /// <summary>Photon Cloud Japan (Tokyo).</summary>
    jp = 8,

    /// <summary>Photon Cloud Australia (Melbourne).</summary>
    au = 16,

    /// <summary>Photon Cloud US West (San Jose).</summary>
    usw = 32,

    /// <summary>Photon Cloud SouthAmerica (Brasil).</summary>
    sa = 64,

    /// <summary>Photon Cloud CanadaEast (Toronto).</summary>
    cae = 128,

    /// <summary>Photon Cloud South Korea (Seoul).</summary>
    kr = 256,

    /// <summary>Photon Cloud India (Chennai).</summary>
    @in = 512,
}

/// <summary>Enum of cloud regions as used for Photon Cloud presets.</summary>
public enum CloudRegionCode
{
    /// <summary>Photon Cloud EU (Amsterdam).</summary>
    eu = 0,

    /// <summary>Photon Cloud US East (N. Virginia).</summary>
    us = 1,

    /// <summary>Photon Cloud Asia (Singapore).</summary>
    asia = 2,

    /// <summary>Photon Cloud Japan (Tokyo).</summary>
    jp = 3,

    /// <summary>Photon Cloud Australia (Melbourne).</summary>
    au = 5,

    /// <summary>Photon Cloud US West (San Jose).</summary>
    usw = 6,

    /// <summary>Photon Cloud SouthAmerica (Brasil).</summary>
    sa = 7,

    /// <summary>Photon Cloud CanadaEast (Toronto).</summary>
    cae = 8,

    /// <summary>Photon Cloud South Korea (Seoul).</summary>
    kr = 9,

    /// <summary>Photon Cloud India (Chennai).</summary>
    @in = 10,

    /// <summary>No region code has been set.</summary>
    none = 4,
}
