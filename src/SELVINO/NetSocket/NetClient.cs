/*
 * A TCP client whose Connect starts a background task. That task connects, raises Connected, and
 * then keeps receiving on the same thread, raising DataArrived with a fresh copy of each read. The
 * socket field names the link of the last Connect. A task holding an older socket compares it with
 * that field under lock(this) before it closes or reports, so a new Connect makes earlier tasks
 * end quietly. State changes go through SetState, which raises StateChanged.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace SELVINO.NetSocket
{
    public enum SocketState
    {
        Closed,
        Connecting,
        Connected
    }

    /// <summary>
    /// TCP client that connects and receives in the background and reports through its events.
    /// </summary>
    public class NetClient
    {
        public event EventHandler<NetSocketConnectedEventArgs> Connected;
        public event EventHandler<NetSockDataArrivalEventArgs> DataArrived;
        public event EventHandler<NetSocketDisconnectedEventArgs> Disconnected;
        public event EventHandler<NetSockErrorReceivedEventArgs> ErrorReceived;
        public event EventHandler<NetSockStateChangedEventArgs> StateChanged;

        private Socket socket;
        private SocketState state = SocketState.Closed;

        public SocketState State
        {
            get { return state; }
        }

        private void SetState(SocketState newState)
        {
            // The old state is captured before the overwrite so that the event carries both
            // states.
            SocketState prevState = state;
            state = newState;
            if (StateChanged != null)
            {
                StateChanged(this, new NetSockStateChangedEventArgs(newState, prevState));
            }
        }

        /// <summary>
        /// Returns at once; the connection is made in the background.
        /// </summary>
        public void Connect(IPEndPoint endPoint)
        {
            Socket s = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // The field is set before the task starts, so once a later Connect replaces it, this
            // task's checks see socket != s.
            socket = s;
            SetState(SocketState.Connecting);
            Task.Run(() =>
            {
                try
                {
                    s.Connect(endPoint);
                }
                catch (Exception e)
                {
                    lock (this)
                    {
                        // A failure after Close or a newer Connect is dropped without an error,
                        // because that link is already ended or replaced.
                        if (socket != s || state != SocketState.Connecting)
                        {
                            return;
                        }
                        s.Close();
                        SetState(SocketState.Closed);
                    }
                    RaiseError("Socket Connect", e);
                    return;
                }
                // Connected and DataArrived handlers run on this background task, not on the
                // thread that called Connect.
                SetState(SocketState.Connected);
                if (Connected != null)
                {
                    Connected(this, new NetSocketConnectedEventArgs(endPoint.Address));
                }
                // Blocks this task until the link ends.
                Receive(s);
            });
        }

        private void Receive(Socket s)
        {
            // Each read is copied into an array of exactly its length. For example, 100 bytes
            // received give a 100-byte array, so handlers may keep it while the buffer is reused.
            byte[] buffer = new byte[8192];
            try
            {
                int read;
                // Receive returns 0 when the peer shuts down its side, which ends the loop without
                // an exception.
                while ((read = s.Receive(buffer)) > 0)
                {
                    byte[] data = new byte[read];
                    Array.Copy(buffer, data, read);
                    if (DataArrived != null)
                    {
                        DataArrived(this, new NetSockDataArrivalEventArgs(data));
                    }
                }
            }
            catch (Exception e)
            {
                lock (this)
                {
                    // An exception caused by this client's own Close, where the state is already
                    // Closed, or by a replaced socket raises no error.
                    if (socket == s && state != SocketState.Closed)
                    {
                        RaiseError("Socket Receive", e);
                    }
                }
            }
            // Reached after both a clean end and an exception; it does nothing if the link was
            // already closed or replaced.
            Close(s, "closed by the server");
        }

        public void Send(string message)
        {
            try
            {
                // The whole string goes out as UTF-8 bytes with no length prefix or delimiter.
                socket.Send(Encoding.UTF8.GetBytes(message));
            }
            catch (Exception e)
            {
                RaiseError("Socket Send", e);
                // Closing here makes the receive loop fail; its own Close then finds the state
                // Closed and returns, so Disconnected is raised once.
                Close("send failed");
            }
        }

        /// <summary>
        /// Closes the link and raises Disconnected; does nothing on a client that is closed.
        /// </summary>
        public void Close(string reason)
        {
            Close(socket, reason);
        }

        /// <summary>
        /// Does nothing once a newer socket has replaced s, so an ended loop cannot close the next link.
        /// </summary>
        private void Close(Socket s, string reason)
        {
            lock (this)
            {
                // Because the check and SetState sit under the lock, concurrent closes from Send
                // and Receive let only one through.
                if (socket != s || state == SocketState.Closed)
                {
                    return;
                }
                SetState(SocketState.Closed);
                s.Close();
            }
            // Raised after the lock is released.
            if (Disconnected != null)
            {
                Disconnected(this, new NetSocketDisconnectedEventArgs(reason));
            }
        }

        private void RaiseError(string function, Exception e)
        {
            // With no handler attached, errors are dropped.
            if (ErrorReceived != null)
            {
                ErrorReceived(this, new NetSockErrorReceivedEventArgs(function, e));
            }
        }
    }
}
