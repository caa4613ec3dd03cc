// Replacement for the internet time service: a small HTTP service on 127.0.0.1 that answers any GET
// with {"utc_datetime": "<the current UTC>"}, written as the real service writes that field.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace TimeService
{
    public sealed class TimeReplacementService : IDisposable
    {
        private readonly TcpListener m_Listener;

        public int Port { get; }
        public string Url { get { return "http://127.0.0.1:" + Port + "/api/timezone/Etc/GMT"; } }

        public TimeReplacementService(int port = 0)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public void Dispose() { m_Listener.Stop(); }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await m_Listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(client));
            }
        }

        private static async Task Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var request = new StringBuilder();
                var buffer = new byte[1024];
                while (!request.ToString().Contains("\r\n\r\n"))
                {
                    int n = await stream.ReadAsync(buffer, 0, buffer.Length);
                    if (n == 0) return;
                    request.Append(Encoding.ASCII.GetString(buffer, 0, n));
                }
                // Any request gets this same answer, whatever its method or path, and the body
                // holds only utc_datetime, while the real time service also sends further fields.
                string now = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.ffffff'+00:00'", CultureInfo.InvariantCulture);
                byte[] body = Encoding.UTF8.GetBytes("{\"utc_datetime\":\"" + now + "\"}");
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head, 0, head.Length);
                await stream.WriteAsync(body, 0, body.Length);
            }
        }
    }
}
