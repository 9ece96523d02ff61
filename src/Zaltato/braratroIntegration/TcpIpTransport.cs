/*
 * Supplies the TCP byte channel that Transport.Request drives. SetParam stores the host and port,
 * Open connects a new socket for a single request, and ReadBytes and WriteBytes loop until the
 * exact byte count has moved. Close drops the socket. Open reports every failure as false instead
 * of throwing, and Request maps that to the connection error code.
 */
using System;
using System.Net.Sockets;

namespace Zaltato.braratroIntegration
{
    public class TcpIpTransport : Transport
    {
        internal override bool SetParam(String paramName, String paramValue)
        {
            if ("IP".Equals(paramName))
            {
                this.hostname = paramValue;
                return true;
            }
            if ("Port".Equals(paramName))
            {
                // int.Parse throws on non-numeric text, so a bad port value surfaces from
                // setSettings in the EvoKKM constructor or in Setup.
                this.port = int.Parse(paramValue);
                return true;
            }
            return false;
        }

        internal override String GetParam(String paramName)
        {
            if ("IP".Equals(paramName))
                return hostname;
            if ("Port".Equals(paramName))
                return port.ToString();
            if ("DeviceId".Equals(paramName))
                return "22ec5a0c-c727-4c66-a37e-6b8eb171c17d";
            return null;
        }

        private Socket s;
        private string hostname;
        private int port = -1;

        public TcpIpTransport() : base()
        {
        }

        /// <summary>
        /// A host left null or a port left at -1 makes BeginConnect throw; the catch turns that
        /// into false.
        /// </summary>
        internal override bool Open()
        {
            try
            {
                s = new Socket(SocketType.Stream, ProtocolType.Tcp);
                // Each Receive waits at most 90 s; past that it throws SocketException, which the
                // read helpers turn into a failed read.
                s.ReceiveTimeout = 90000;
                IAsyncResult result = s.BeginConnect(this.hostname, this.port, null, null);

                // Gives the connect 3 s; on timeout the socket is closed and the request reports a
                // connection error.
                bool success = result.AsyncWaitHandle.WaitOne(3000, true);

                if (!success)
                {
                    Close();
                    return false;
                }
                // EndConnect rethrows a refused or failed connection, which the catch below
                // converts to false.
                s.EndConnect(result);
            }
            catch (Exception)
            {
                Close();
                return false;
            }
            return true;
        }

        internal override void Close()
        {
            // Safe to call more than once because s is nulled after closing.
            if (s != null) s.Close();
            s = null;
        }

        internal override bool ReadBytes(byte[] buffer, int bytesCount)
        {
            int offset = 0;
            while (offset < bytesCount)
            {
                // Receive may return fewer bytes than asked, so the loop advances offset; a return
                // of 0 means the peer closed before the count was met.
                int received = s.Receive(buffer, offset, bytesCount - offset, SocketFlags.None);
                if (received <= 0)
                    return false;
                offset += received;
            }
            return true;
        }

        internal override bool WriteBytes(byte[] buffer, int bytesCount)
        {
            int offset = 0;
            while (offset < bytesCount)
            {
                // Send may write part of the buffer, so the remainder is resent from the new
                // offset.
                int sent = s.Send(buffer, offset, bytesCount - offset, SocketFlags.None);
                if (sent <= 0)
                    return false;
                offset += sent;
            }
            return true;
        }
    }
}
