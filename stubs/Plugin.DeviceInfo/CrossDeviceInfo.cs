// Stand-in for Xam.Plugin.DeviceInfo: the stand-in device is an Android phone; its model is this machine's name.
using System;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Unknown, Android, iOS, WindowsPhone, Windows, WindowsTablet, watchOS }

    public interface IDeviceInfo
    {
        Platform Platform { get; }
        string Model { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    class DeviceInfoImplementation : IDeviceInfo
    {
        public Platform Platform => Platform.Android;
        public string Model => Environment.MachineName;
    }
}
