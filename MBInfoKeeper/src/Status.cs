namespace MBInfoKeeper
{
    /// <summary>
    /// Whether a device is cradled, as the status bar shows it.
    /// </summary>
    public enum ConnectStatus
    {
        connected,
        connecting,
        notconnect
    }

    /// <summary>
    /// How far the device's information has been loaded, as the status bar shows it.
    /// </summary>
    public enum FileStatus
    {
        fileloaded,
        fileloading,
        filenone,
        filenotfound
    }
}
