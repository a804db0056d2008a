/*
 * Argument types for NetClient events, one per event: the source address on connect, the reason on
 * disconnect, a state transition, the raw received bytes, an error together with the operation it
 * came from, and a socket for a connection request. MainSocket reads Reason, PrevState and
 * NewState, Data, and Function with Exception.
 */
using System;

namespace SELVINO.NetSocket
{
    /// <summary>
    /// 显示近连接成功的数据格式
    /// </summary>
    public class NetSocketConnectedEventArgs : EventArgs
    {
        /// <summary>
        /// 源IP地址
        /// </summary>
        public System.Net.IPAddress SourceIP;

        public NetSocketConnectedEventArgs(System.Net.IPAddress ip)
        {
            SourceIP = ip;
        }
    }
    /// <summary>
    /// 显示断开连接的数据格式
    /// </summary>
    public class NetSocketDisconnectedEventArgs : EventArgs
    {
        public string Reason;    //断开原因
        public NetSocketDisconnectedEventArgs(string reason)
        {
            Reason = reason;
        }
    }
    /// <summary>
    /// 状态改变
    /// </summary>
    public class NetSockStateChangedEventArgs : EventArgs
    {
        public SocketState NewState;
        public SocketState PrevState;

        /// <summary>
        /// The constructor takes the new state before the previous one, the reverse of reading
        /// order.
        /// </summary>
        public NetSockStateChangedEventArgs(SocketState newState, SocketState prevState)
        {
            NewState = newState;
            PrevState = prevState;
        }
    }

    /// <summary>
    /// 接受数据
    /// </summary>
    public class NetSockDataArrivalEventArgs : EventArgs
    {
        /// <summary>
        /// Raw bytes as received; MainSocket decodes them as UTF-8 text.
        /// </summary>
        public byte[] Data;     //接收数据

        public NetSockDataArrivalEventArgs(byte[] data)
        {
            Data = data;
        }
    }


    /// <summary>
    /// 接收错误数据
    /// </summary>
    public class NetSockErrorReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// MainSocket compares this with "Socket Connect" to decide whether an error closes the
        /// socket and is reported to the UI.
        /// </summary>
        public string Function;     //发送信息
        public System.Exception Exception;     //发生错误时传送描述错误的异常。

        public NetSockErrorReceivedEventArgs(string function, Exception ex)
        {
            Function = function;
            Exception = ex;
        }
    }

    /// <summary>
    /// 接受连接数据
    /// </summary>
    public class NetSockConnectionRequestEventArgs : EventArgs
    {
        public System.Net.Sockets.Socket Client;

        public NetSockConnectionRequestEventArgs(System.Net.Sockets.Socket client)
        {
            Client = client;
        }
    }
}
