/// <summary>Options for authentication modes.</summary>
public enum AuthModeOption
{
    /// <summary>Connect and authenticate as usual.</summary>
    Auth,

    /// <summary>Authenticate once (on first use).</summary>
    AuthOnce,

    /// <summary>Authenticate once and use wss connections.</summary>
    AuthOnceWss,
}

/// <summary>The authentication provider to be used to handle AuthenticationValues from clients</summary>
public enum CustomAuthenticationType : byte
{
    /// <summary>Custom authentication.</summary>
    Custom = 0,

    /// <summary>Server to authenticate Steam tickets.</summary>
    Steam = 1,

    /// <summary>Server to authenticate Facebook tokens.</summary>
    Facebook = 2,

    /// <summary>Server to authenticate Oculus users.</summary>
    Oculus = 3,

    /// <summary>Server to authenticate PSN tokens.</summary>
    PlayStation = 4,

    /// <summary>Server to authenticate Xbox tokens.</summary>
    Xbox = 5,

    /// <summary>Default value to indicate <i>no</i> custom authentication.</summary>
    None = 255,
}
