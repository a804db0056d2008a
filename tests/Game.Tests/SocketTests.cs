/*
 * Runs the MainSocket keyed "game" against a loopback TcpListener and plays the server side by
 * hand with Accept, Read and Write. Replies the socket gets reach Lua as entries of
 * Global.socketMessages, which Messages reads as a count plus the fields of the last entry.
 * HoldThenConnect stops the listener so sends are held, waits until Lua has an entry and the
 * socket is Closed, then restarts the listener on the same port and reconnects. SendAndAnswer
 * sends on a fresh connection and replies to it. Dispose closes every socket before stopping the
 * listener.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SELVINO.NetSocket;
using Xunit;

public class SocketTests : GameTest
{
    /// <summary>
    /// Port 0 lets the system pick a free port; the field is not readonly because HoldThenConnect
    /// replaces the listener.
    /// </summary>
    TcpListener server = new TcpListener(IPAddress.Loopback, 0);
    readonly MainSocket socket;
    readonly int port;

    public SocketTests()
    {
        socket = MainSocket.GetSocketByKey("game");
        server.Start();
        // The port is read back only after Start, once it has been assigned.
        port = ((IPEndPoint)server.LocalEndpoint).Port;
        socket.init("127.0.0.1", port, "ssid");
    }

    TcpClient Accept()
    {
        System.Threading.Tasks.Task<TcpClient> accept = server.AcceptTcpClientAsync();
        // The five-second limit turns a connect that never comes into a failed assertion instead
        // of a hang.
        Assert.True(accept.Wait(5000), "no connection");
        return accept.Result;
    }

    public override void Dispose()
    {
        MainSocket.CloseAndClear();
        server.Stop();
        base.Dispose();
    }

    static string Read(TcpClient peer, int length)
    {
        peer.ReceiveTimeout = 5000;
        byte[] buffer = new byte[length];
        // n starts at 1 so the loop runs; Read returns 0 once the peer closes, which ends the loop
        // and returns whatever text arrived.
        int read = 0, n = 1;
        while (read < length && n > 0)
        {
            read += n = peer.GetStream().Read(buffer, read, length - read);
        }
        return Encoding.UTF8.GetString(buffer, 0, read);
    }

    static void Write(TcpClient peer, string text)
    {
        peer.GetStream().Write(Encoding.UTF8.GetBytes(text));
        Thread.Sleep(50);
    }

    object[] Messages()
    {
        // With no entries, m[#m] is nil and unpacking the empty table adds nothing, so the result
        // is just the count, for example { 0.0 }.
        return Lua("local m = Global.socketMessages return #m, table.unpack(m[#m] or {})");
    }

    /// <summary>Holds the messages while the server is down, then brings it up and reconnects.</summary>
    TcpClient HoldThenConnect(params string[] messages)
    {
        server.Stop();
        foreach (string message in messages)
        {
            socket.SendMessage(message);
        }
        // Waits for the failed connect to be reported to Lua and for the socket to give up.
        RunUntil(() => (double)Messages()[0] > 0 && socket.State == SocketState.Closed);
        // Rebinds the same port because the socket was initialised with it.
        server = new TcpListener(IPAddress.Loopback, port);
        server.Start();
        socket.PutongConnect();
        return Accept();
    }

    /// <summary>Sends the message on a new connection, answers it and waits for the answer in Lua.</summary>
    TcpClient SendAndAnswer(string message)
    {
        double before = (double)Messages()[0];
        socket.SendMessage(message);
        TcpClient peer = Accept();
        Assert.Equal(message, Read(peer, message.Length));
        Write(peer, "B12 0 ok");
        RunUntil(() => (double)Messages()[0] > before);
        return peer;
    }

    [Fact]
    public void HeldMessageGoesAfterTheLoginOnceConnectedAndRepliesReachLua()
    {
        socket.Accinfo = "acc";
        TcpClient peer = HoldThenConnect("B5 hello");
        // With Accinfo "acc", the login "A01 acc" (7 bytes) goes ahead of the held "B5 hello" (8
        // bytes), 15 in all.
        Assert.Equal("A01 accB5 hello", Read(peer, 15));
        Write(peer, "A12 0 hi&nbspall");
        Write(peer, "A1 0 x");
        Write(peer, "Ax 0 y");
        RunUntil(() => (double)Messages()[0] > 1);
        Frames(3);
        // The count is 2 and the last entry is still the A12 reply, so the other two lines add no
        // entry; &nbsp in its body reaches Lua as a space.
        Assert.Equal(new object[] { 2.0, "game", "A", 12.0, 0.0, "hi all" }, Messages());
        peer.Close();
    }

    [Fact]
    public void RefusedConnectReachesLuaAndLeavesTheSocketClosed()
    {
        server.Stop();
        socket.SendMessage("B1 x");
        RunUntil(() => (double)Messages()[0] > 0);
        // A refused connect arrives as an entry typed SocketException, with the error name as its
        // text.
        Assert.Equal(new object[] { 1.0, "game", "SocketException", 0.0, 0.0, "ConnectionRefused" }, Messages());
        Assert.Equal(SocketState.Closed, socket.State);
    }

    [Fact]
    public void MessageWithoutReplyIsSentAgainAfterTheServerCloses()
    {
        socket.SendMessage("B7 ask");
        TcpClient first = Accept();
        Assert.Equal("B7 ask", Read(first, 6));
        // Closing from the server side before any reply makes the socket reconnect and send the
        // same message again.
        first.Close();
        TcpClient second = Accept();
        Assert.Equal("B7 ask", Read(second, 6));
        second.Close();
    }

    [Fact]
    public void CloseAfterAMessageWithoutReplyResendsItOnceOnTheNewConnection()
    {
        socket.Accinfo = "acc";
        TcpClient peer = HoldThenConnect("L14 bye");
        Read(peer, 14);
        // Each round closes both ends; the new connection must carry the login and the unanswered
        // message once, 7 + 7 = 14 bytes, with nothing more after 50 ms.
        for (int round = 0; round < 20; round++)
        {
            socket.close();
            peer.Close();
            peer = Accept();
            string got = Read(peer, 14);
            Assert.Contains("A01 acc", got);
            Assert.Contains("L14 bye", got);
            Thread.Sleep(50);
            Assert.Equal(0, peer.Available);
        }
        // Answers the held message before the peer closes.
        Write(peer, "L14 0 ok");
        peer.Close();
    }

    [Fact]
    public void HostNameThatDoesNotResolveReusesTheEarlierAddress()
    {
        TcpClient peer = SendAndAnswer("B1 x");
        socket.close();
        peer.Close();
        // The host name cannot resolve, yet the second send still reaches the loopback listener.
        socket.init("no such host", port, "ssid");
        SendAndAnswer("B2 y");
    }

    [Fact]
    public void SixMessagesAreHeldWhileTheLinkIsDown()
    {
        TcpClient peer = HoldThenConnect("C1 m", "C2 m", "C3 m", "C4 m", "C5 m", "C6 m", "C7 m");
        // Seven messages were sent but only the first six arrive, 6 × 4 = 24 bytes, and nothing
        // follows after 200 ms.
        Assert.Equal("C1 mC2 mC3 mC4 mC5 mC6 m", Read(peer, 24));
        Thread.Sleep(200);
        Assert.Equal(0, peer.Available);
        peer.Close();
    }

    [Fact]
    public void CloseAndClearClosesEverySocket()
    {
        TcpClient peer = SendAndAnswer("B1 x");
        MainSocket.CloseAndClear();
        // Poll waits up to 2,000,000 microseconds, that is 2 s; readable with zero bytes available
        // means the socket side closed the connection.
        Assert.True(peer.Client.Poll(2000000, SelectMode.SelectRead) && peer.Available == 0);
        Assert.Equal(SocketState.Closed, socket.State);
        // After CloseAndClear the same key yields a new instance.
        Assert.NotSame(socket, MainSocket.GetSocketByKey("game"));
    }

    [Fact]
    public void TraceLogsOnlyWhenOutputIsOn()
    {
        Trace.bOutput = true;
        // Arguments are joined without separators and end with a newline: "a", 1, true gives
        // "a1True\n", since bool prints as True.
        Assert.Contains("a1True\n", Capture(() => Trace.log("a", 1, true)));
        Trace.bOutput = false;
        Assert.DoesNotContain("a1True", Capture(() => Trace.log("a", 1, true)));
    }
}
