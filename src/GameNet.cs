/*
 * Keeps one connection to the game server and brings its received text onto the main thread.
 * CreateGameNet adds the component and starts a background thread that resolves the host and
 * connects through ClientSocket. Update then polls every frame, retrying about every three seconds
 * while disconnected and passing any text in mRecvMsg, read under mLocker, to RecvMsg.
 */
using UnityEngine;
using System.Net;
using System.Threading;
using Net;//引用TCP命名空间
public class GameNet : MonoBehaviour
{
    /// <summary>
    /// Lock shared with the receiving side; mRecvMsg must only be read or written while holding it.
    /// </summary>
    public static UnityEngine.Object mLocker = new UnityEngine.Object();
    public static string mRecvMsg = null;
    private Thread mThread;
    /// <summary>
    /// A value below -10 means idle and watching for a disconnect; any other value counts seconds
    /// until the next attempt.
    /// </summary>
    private float mTimeIndex = -100f;
    public static void CreateGameNet()
    {
        GameObject obj = new GameObject();
        obj.name = "GameNet";
        obj.AddComponent<GameNet>();
        obj.GetComponent<GameNet>().CreateSocket();
    }
    private void CreateSocket()
    {
        // No new attempt while this object's earlier one is still looking up or connecting.
        if (ClientSocket.GetInstance().mIsConnected == false && (mThread == null || mThread.IsAlive == false))
        {
            Debug.Log("开启线程");                      //DEBUG
            mThread = new Thread(new ThreadStart(StartGameNet));
            mThread.Start();
        }
    }
    private void StartGameNet()
    {
        string hostname = System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "game-server.example";
        IPHostEntry pHostEntry = Dns.GetHostEntry(hostname);
        // Only the first resolved address is tried.
        IPAddress ip = pHostEntry.AddressList[0];
        string ipaddress = ip.ToString();

        ClientSocket.GetInstance().ConnectServer(ipaddress, 8200);
    }
    private void Update()
    {
        ListenDisconnected();
        ListenMsg();
    }
    private void ListenMsg()
    {
        lock (mLocker)
        {
            // The receive thread adds to a chunk not yet taken, so all that arrived since the last
            // frame is handled at once.
            if (mRecvMsg != null)
            {
                RecvMsg.RecvNewMsg(mRecvMsg);
                mRecvMsg = null;
            }
        }
    }
    private void ListenDisconnected()
    {
        if (mTimeIndex < -10f)
        {
            if (ClientSocket.GetInstance().mIsConnected == false)
            {
                mTimeIndex = 0f;
            }
        }
        else
        {
            mTimeIndex += Time.deltaTime;
            // After 3 seconds it returns to idle, so a connection that is still down starts the
            // next 3-second wait on the following frame.
            if (mTimeIndex >= 3f)
            {
                mTimeIndex = -100f;
                CreateSocket();
            }
        }
    }
    private void OnApplicationQuit()
    {
        ClientSocket.GetInstance().CloseClient();
    }
}
