/*
 * Sends and receives text messages over UDP. Awake binds a socket to a port the OS chooses and
 * starts a receive loop that runs asynchronously. StartClient sets the remote endpoint and this
 * side's id, and Send then prefixes every message with that id. Incoming packets of the form
 * "sender#a#b" go to NetworkEventManager. When a remote id has been set with SetRemoteID, only
 * packets from that sender are passed on.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Linq;
using UnityEngine;

public class NClient : MonoBehaviour
{
    UdpClient udpClient;
    IPEndPoint remote;
    int port = 8080;
    string uniqueId = "00";
    string remoteUniqueId = string.Empty;
    public string RemoteUniqueId { get { return remoteUniqueId; } }
    public string UniqueId { get { return uniqueId; } }

    public void SetRemoteID(string remoteId)
    {
        remoteUniqueId = remoteId;
    }

    bool isFailed = false;

    /// <summary>
    /// Scans ports 1000 to 1999 and returns the first one that no active UDP listener is using, or
    /// 0 if all of them are taken.
    /// </summary>
    public static int GetOpenPort()
    {
        int lower = 1000;
        int upper = 2000;

        System.Net.NetworkInformation.IPGlobalProperties ipGlobalProperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
        IPEndPoint[] usedPorts = ipGlobalProperties.GetActiveUdpListeners();

        List<int> ports = usedPorts.Select(p => p.Port).ToList<int>();

        int openPort = 0;

        for (int i = lower; i < upper; i++)
        {
            if (!ports.Contains(i))
            {
                openPort = i;
                break;
            }
        }

        return openPort;
    }

    public int CreateClient()
    {
        try
        {
            // Calling this again reuses the bound socket and returns its port.
            if (udpClient != null)
                return port;

            // Port 0 asks the OS for any free port, and the port field is then set to the one
            // actually bound.
            udpClient = new UdpClient(0);
            port = ((IPEndPoint)udpClient.Client.LocalEndPoint).Port;
            udpClient.BeginReceive(new AsyncCallback(recv), null);
            return port;
        }
        catch (Exception e)
        {

            // The port field still holds its earlier value here, since it is only set after the
            // bind succeeds.
            Debug.LogError("Socket Creation Failed : " + port + " , " + e.Message);
            udpClient = null;
        }

        return -1;
    }

    public bool StartClient(string remoteIP, int remotePort)
    {
        // On failure, StopClient clears the endpoint and remote id and also resets isFailed, so
        // the flag has to be set to true after it. Send then does nothing until a later
        // StartClient succeeds.
        isFailed = false;
        try
        {
            uniqueId = Network.player.guid;

            IPAddress remoteipaddress = IPAddress.Parse(remoteIP);
            remote = new IPEndPoint(remoteipaddress, remotePort);
            return true;
        }
        catch (Exception er)
        {
            Debug.Log(er.ToString());
            StopClient();
            isFailed = true;
            return false;
        }
    }

    public void StopClient()
    {
        isFailed = false;
        remoteUniqueId = string.Empty;
        remote = null;
    }

    public void Send(string message)
    {
        if (isFailed)
            return;

        if (udpClient != null && remote != null)
        {
            // Packet format is "id#message". The receiver needs at least three '#'-separated
            // parts, so the message must contain its own '#', for example "abc#move#5" gives
            // "move" and "5". ASCII encoding turns non-ASCII characters into '?'.
            byte[] data = Encoding.ASCII.GetBytes(uniqueId + "#" + message);
            udpClient.Send(data, data.Length, remote);
        }
    }
    string[] ValidatePacket(string text)
    {
        return text.Split('#');
    }

    /// <summary>
    /// Called on a thread-pool callback. Parts after the third are ignored, and when no remote id
    /// is set, packets from any sender are accepted.
    /// </summary>
    void recv(IAsyncResult res)
    {
        try
        {

            IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            byte[] received = udpClient.EndReceive(res, ref sender);
            string message = Encoding.ASCII.GetString(received);

            string[] parts = ValidatePacket(message);
            if (SingleTon<NetworkEventManager>.IsInstatiated() && parts != null && parts.Length > 2)
            {
                if (!remoteUniqueId.Equals(string.Empty))
                {
                    if (parts[0].Equals(remoteUniqueId))
                    {
                        SingleTon<NetworkEventManager>.Instance.OnMessageReceived(parts[1], parts[2], -1);
                    }
                }
                else
                {
                    SingleTon<NetworkEventManager>.Instance.OnMessageReceived(parts[1], parts[2], -1);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Receive Failed : " + e.Message);
        }

        // Receiving is started again after every packet, including ones that threw, so the loop
        // keeps listening while the socket exists.
        if (udpClient != null)
        {
            udpClient.BeginReceive(new AsyncCallback(recv), null);
        }
    }

    void Awake()
    {
        CreateClient();
    }

    void Update()
    {
    }
}
