/*
 * Each test starts a tinyproxy process on loopback and connects a SyncClient through it to the
 * stub server. The process is killed in finally. StartProxy finds a free port by opening a
 * listener on port 0 and releasing it, then writes a config file for that port. It then polls up
 * to 100 times, 100 ms apart (about 10 seconds), until the proxy accepts, and returns even if it
 * never does.
 */
using Messaging.Enum;
using Messaging.Messages;
using Messaging.Messages.Request;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Messaging.Tests
{
    /// <summary>
    /// ConnectAsync through a real tinyproxy, started on a free loopback port.
    /// </summary>
    public class ProxyTests
    {
        private static async Task<(Process, ProxySettings)> StartProxy(String pExtraConfig)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            String config = Path.GetTempFileName();
            // Extra settings are appended after the port, listen address and log level.
            File.WriteAllText(config, "Port " + port + "\nListen 127.0.0.1\nLogLevel Error\n" + pExtraConfig);
            var proxy = Process.Start(new ProcessStartInfo("tinyproxy", "-d -c " + config) { RedirectStandardError = true });
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    await Task.Delay(100);
                }
            }
            return (proxy, new ProxySettings { HostName = "127.0.0.1", Port = port });
        }

        [Fact]
        public async Task RequestsGoThroughTheTunnel()
        {
            (Process proxy, ProxySettings settings) = await StartProxy("");
            try
            {
                SyncClient client = await ConnectionTests.Connect(new SyncServer.Server().Start(0), settings);
                // Through the tunnel, the remote end point is the proxy, so its port is the
                // proxy's.
                Assert.Equal(settings.Port, client.UserEndPoint.Port);
                Assert.Equal(ResponseCode.OK, (await client.Request<ResponseMessage>(new Ping())).Status);
            }
            finally
            {
                proxy.Kill();
            }
        }

        [Fact]
        public async Task ARefusedTunnelEndsDisconnected()
        {
            (Process proxy, ProxySettings settings) = await StartProxy("ConnectPort 1\n");
            try
            {
                SyncClient client = await ConnectionTests.Connect(new SyncServer.Server().Start(0), settings);
                // Connect returns promptly because the failed tunnel ends in Close, which raises
                // disconnected.
                Assert.Equal(ConnectionStatus.Disconnected, client.Status);
            }
            finally
            {
                proxy.Kill();
            }
        }
    }
}
