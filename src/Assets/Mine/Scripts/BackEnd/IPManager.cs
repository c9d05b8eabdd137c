using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

//--------------文件描述---------------
//  获取本机的 IPv4 地址
//
//-------------------------------------

public class IPManager
{
    // 返回网卡上第一个非回环的 IPv4 地址，没有则返回 127.0.0.1
    public static string GetLocalIPAddress()
    {
        foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
        {
            foreach (UnicastIPAddressInformation info in adapter.GetIPProperties().UnicastAddresses)
            {
                if (info.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(info.Address))
                {
                    return info.Address.ToString();
                }
            }
        }
        return "127.0.0.1";
    }
}
