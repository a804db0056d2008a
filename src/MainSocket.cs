/*
主角的Socket
*/
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using DebugTools;
using SELVINO.NetSocket;
using SlimFrameWork;

/// <summary>
/// Wraps a NetClient for one named server connection and turns incoming text lines into ZPackage
/// objects, which it pushes onto the GameManager UI queue.
/// </summary>
public class MainSocket
{
    /// <summary>
    /// Registry keyed by server name. GetSocketByKey fills it, and CloseAndClear closes every entry
    /// and empties it, so a later lookup builds a fresh instance.
    /// </summary>
    private static Dictionary<string, MainSocket> m_dicSocket = 
        new Dictionary<string, MainSocket>();     

    private string address = string.Empty;
    private string ssid = string.Empty;
    private IPAddress ipAddress;
    private IPEndPoint ipEndpoint;
    private int port;
    
    public string Name{get;set;}
    
    /// <summary>
    /// Private, so every instance goes through GetSocketByKey and is registered under its name.
    /// Init runs here so the client's event handlers are attached before any connect.
    /// </summary>
    private MainSocket() {
        Init();
    }

    /// <summary>
    /// Closes each registered socket first and clears the dictionary afterwards, because removing
    /// entries inside the loop would break the key enumeration.
    /// </summary>
    public static void CloseAndClear(){
        foreach(string key in m_dicSocket.Keys){
            MainSocket ms = m_dicSocket[key];
            ms.RealClose();
        }
        m_dicSocket.Clear();
    }
    
    /// <summary>
    /// Returns the existing instance for the name, or creates, names and registers one, so repeated
    /// calls with the same name share one connection.
    /// </summary>
    public static MainSocket GetSocketByKey(string name){
        MainSocket ms = null;
        if(m_dicSocket.TryGetValue(name, out ms) == false ){
            ms = new MainSocket();
            ms.Name = name;
            m_dicSocket.Add(name, ms);
        }
        return ms;
    }
    /// <summary>
    /// Only stores the target; no connection is opened until PutongConnect, or a SendMessage on a
    /// closed client.
    /// </summary>
    public void init(string ip, int port, string ssid)
    {
        address = ip;
        this.port = port;
        this.ssid = ssid;
        Util.Log(Name + " Init ip = " + address + " port = " + port + " ssid = "+ ssid);
    }

    /// <summary>
    /// When set, client_Connected re-sends it as an "A01" message on every connect so the server
    /// session is restored.
    /// </summary>
    public string Accinfo;         //accinfo存储用于掉线重连

    /// <summary>
    /// Messages SendMessage could not send while not connected; SendLastMessage replays and clears
    /// them after a connect.
    /// </summary>
    private List<string> last_msg = new List<string>();     //上次连接断开时的消息  重连后继续发送

    NetClient client;
    /// <summary>
    /// Static, so all sockets share one GameManager reference, looked up once by the first instance
    /// created.
    /// </summary>
    static GameManager gm;
    private void Init()
    {
        if (client == null)
        {
            client = new NetClient();
            client.Connected += client_Connected;
            client.DataArrived += client_DataArrived;
            client.Disconnected += client_Disconnected;
            client.ErrorReceived += client_ErrorReceived;
            client.StateChanged += client_StateChanged;
        }

        if (gm == null)
        {
            gm = AppFacade.Instance.GetManager<GameManager>("GameManager");
        }
    }

    public void EventCallback(EventBase eb)
    {
        Util.LogError(Name + " MainSocket Exception > " + eb.eventValue.ToString());
    }

    /// <summary>
    /// The "A01" login goes out before the queued messages, so the server sees the session restored
    /// before any replayed request.
    /// </summary>
    private void client_Connected(object sender, NetSocketConnectedEventArgs e)
    {
        if (Accinfo != null)
        {
            Util.Log(Name + " 重新连接  发送 A01");
            SendMessage("A01 " + Accinfo);
        }
        SendLastMessage();    
    }

    /// <summary>
    /// The last message actually sent. Any arriving data clears it, so a non-empty value at
    /// disconnect means that send got no reply and is sent again.
    /// </summary>
    private string mainSendStrNow = string.Empty;
    private void client_DataArrived(object sender, NetSockDataArrivalEventArgs e)
    {
        mainSendStrNow = string.Empty;
        // Each arrival is decoded as one whole UTF-8 message and parsed once; nothing joins
        // fragments across arrivals.
        string msg = Encoding.UTF8.GetString(e.Data);
        CreatePackage(msg);
    }

    private void client_StateChanged(object sender, NetSockStateChangedEventArgs e)
    {
        Util.Log(Name + " State: " + e.PrevState + " -> " + e.NewState);        //State变化.
    }

    private void client_ErrorReceived(object sender, NetSockErrorReceivedEventArgs e)
    {
        // Exact type match, so only a SocketException itself takes this branch. Only failures
        // during "Socket Connect" close the socket and reach the UI queue, as type "timeout" for
        // TimedOut and "SocketException" otherwise, with the error code as content; other errors
        // are only logged.
        if(e.Exception.GetType() == typeof(SocketException))
        {
            SocketException se = (SocketException)e.Exception;
            Util.Log(Name + " Error  SocketException : " + e.Function + " - " + se.SocketErrorCode + "\r\n" + se);
            if(e.Function.Equals("Socket Connect")){
                if(se.SocketErrorCode == SocketError.TimedOut){
                    Util.Log(Name + " Timeout " + Name + " " + client.State);
                    RealClose();
                    ZPackage pack = new ZPackage();
                    pack.type = "timeout";
                    pack.content = se.SocketErrorCode.ToString();
                    pack.servername = Name;
                    gm.AddToUIQueue(pack);
                    return;
                }else{
                    RealClose();
                    ZPackage pack = new ZPackage();
                    pack.type = "SocketException";
                    pack.content = se.SocketErrorCode.ToString();
                    pack.servername = Name;
                    gm.AddToUIQueue(pack);
                    return;
                }
                
            }
        }
        else
        {
            Util.Log(Name + " Error: " + e.Function + "\r\n" + e.Exception);
            
        }
    }

    private void client_Disconnected(object sender, NetSocketDisconnectedEventArgs e)
    {
        Util.Log(Name + " Disconnected: " + e.Reason);
        
        // The resend goes through SendMessage, which reconnects a closed client and queues the
        // message if the connection is not yet up.
        if (!string.IsNullOrEmpty(mainSendStrNow))
        {
            SendMessage(mainSendStrNow);
        }
    }

    public SocketState State {
        get {
            return client.State;
        }
    }

    /// <summary>
    /// Does nothing unless the client is Closed, so a connecting or connected client is never
    /// started twice.
    /// </summary>
    public void PutongConnect()
    {
        if (client.State != SocketState.Closed)
        {
            return;
        }
        try
        {
            // A literal IP is used directly. Anything else is treated as a host name and resolved
            // by DNS, taking the first returned address.
            ipAddress = IPAddress.Parse(this.address);
        }
        catch (Exception)
        {
            IPHostEntry ipHostInfo = null;
            try
            {
                ipHostInfo = Dns.GetHostEntry(this.address);
            }
            catch (Exception)
            {
                // Offline, or the name does not resolve: the address from an earlier connect stays.
            }
            if (ipHostInfo != null)
            {
                IPAddress[] address = ipHostInfo.AddressList;
                if (address != null && address.Length > 0)
                {
                    ipAddress = address[0];
                }
            }
        }

        // Reached only when neither parsing nor lookup has ever produced an address; no connect is
        // attempted then.
        if (ipAddress == null)
        {
            return;
        }

        ipEndpoint = new IPEndPoint(ipAddress, this.port);
        client.Connect(ipEndpoint);
    }


    /// <summary>
    /// Expects "&lt;letter&gt;&lt;digits&gt; &lt;code&gt; &lt;content&gt;" separated by spaces. For
    /// "A01 0 hello" it yields type "A", number 1, code 0 and content "hello". Tokens after the
    /// third are dropped, which is why spaces inside content arrive encoded as "&amp;nbsp".
    /// </summary>
    private void CreatePackage(string msg)
    {
        try
        {
            string[] splitByWordArr = msg.Split(' ');
            string typeAndnumStr = splitByWordArr.Length > 0 ? splitByWordArr[0] : string.Empty;
            string resultStr = splitByWordArr.Length > 1 ? splitByWordArr[1] : string.Empty;
            string contentStr = splitByWordArr.Length > 2 ? splitByWordArr[2] : string.Empty;

            ZPackage package = new ZPackage();
            // Rejects headers shorter than three characters or whose second character is not a
            // digit, such as "A1" or "AB1". An empty message splits into one empty token and is
            // rejected here too.
            if (typeAndnumStr.Length < 3 || char.IsDigit(typeAndnumStr[1]) == false)
            {
                Util.LogWarning(Name + "消息格式不正确 > " + msg);
                return;
            }
            package.type = typeAndnumStr.Substring(0, 1);
            package.number = int.Parse(typeAndnumStr.Substring(1, typeAndnumStr.Length - 1));
            package.code = int.Parse(resultStr);

            contentStr = contentStr.Replace("&nbsp"," ");
            package.content = contentStr;
            package.servername = Name;
            gm.AddToUIQueue(package);
        }
        catch (Exception e)
        {
            // A non-numeric number or code throws in int.Parse and lands here, so the message is
            // logged and never reaches the UI queue.
            Util.Log(e.ToString());
            Trace.log(e.ToString());
        }

    }
    
    public void SendMessage(string str)
    {
        string[] headerArr = str.Split(' ');
        Util.Log(Name + ">> Send Msg >>:" + str);

        // A closed client is reconnected first. If the connection is not up by the next check, the
        // message is queued instead of sent.
        if (client.State == SocketState.Closed) {
            client.Close(Name + "断开重连");
            PutongConnect();
        }
        // 断开时
        if (client.State != SocketState.Connected)
        {
            // Adds while the queue holds 0 to 5 entries, so at most six messages are kept and
            // later ones are dropped.
            if (last_msg.Count <= 5)
            {
                last_msg.Add(str);
            }
            return;
        }


        string typeandnumStr = headerArr[0];
        string numStr = typeandnumStr.Substring(0, 1) + int.Parse(typeandnumStr.Substring(1, typeandnumStr.Length - 1));
        // Recorded before sending, so a disconnect before any reply triggers a resend.
        this.mainSendStrNow = str;     //每次发送前记录
        client.Send(str);

    }

    public void SendLastMessage()
    {
        if (last_msg.Count > 0)
        {
            foreach (string m in last_msg)
            {
                Util.Log(Name + " 断开前跳过的消息：" + m);
                SendMessage(m);
            }
            last_msg.Clear();
        }
    }

    public bool isConnected()
    {
        return State == SocketState.Connected;
    }

    public void close()
    {
        RealClose();
    }
    /// <summary>
    /// Only closes the client. The instance stays registered with its Accinfo and queued messages,
    /// so a later PutongConnect can reuse it.
    /// </summary>
    public void RealClose(){
        if(client!=null){
            client.Close(Name + "force");
        }
    }
}
