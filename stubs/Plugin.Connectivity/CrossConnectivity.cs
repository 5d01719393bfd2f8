// Stand-in for Xam.Plugin.Connectivity: the device is online when this machine has a network interface up and DORDANOR_OFFLINE is not 1.
using System;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;
using StandIn;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected => !DeviceSettings.Offline && NetworkInterface.GetIsNetworkAvailable();
    }
}
