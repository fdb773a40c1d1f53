using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Net
{
    /// <summary>
    /// TCP link to the game server. A receive thread hands what arrives to GameNet.mRecvMsg, and
    /// GameNet's Update passes it on to RecvMsg on the main thread.
    /// </summary>
    public class ClientSocket
    {
        private static ClientSocket pIntance = null;
        /// <summary>
        /// Written by the receive thread on a drop and read by GameNet every frame.
        /// </summary>
        public volatile bool mIsConnected = false;
        private Socket mSocket;

        public static ClientSocket GetInstance()
        {
            if (pIntance == null)
            {
                pIntance = new ClientSocket();
            }
            return pIntance;
        }

        public void ConnectServer(string pIp, int pPort)
        {
            Socket pSocket;
            try
            {
                IPAddress pAddress = IPAddress.Parse(pIp);
                pSocket = new Socket(pAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                pSocket.Connect(new IPEndPoint(pAddress, pPort));
            }
            catch (Exception e)
            {
                // Stays disconnected, so GameNet tries again 3 seconds later.
                Debug.Log("连接服务器失败: " + e.Message);
                return;
            }
            mSocket = pSocket;
            mIsConnected = true;
            Thread pThread = new Thread(() => { RecvThread(pSocket); });
            pThread.IsBackground = true;
            pThread.Start();
        }

        private void RecvThread(Socket pSocket)
        {
            byte[] pBuffer = new byte[4096];
            char[] pChars = new char[4096];
            // One decoder per link, so a character split across two reads is kept whole.
            Decoder pDecoder = Encoding.UTF8.GetDecoder();
            while (true)
            {
                int pLength = 0;
                try
                {
                    pLength = pSocket.Receive(pBuffer);
                }
                catch (Exception)
                {
                }
                if (pLength <= 0)
                {
                    break;
                }
                int pCharNum = pDecoder.GetChars(pBuffer, 0, pLength, pChars, 0);
                string pMsg = new string(pChars, 0, pCharNum);
                lock (GameNet.mLocker)
                {
                    // A chunk not yet taken by GameNet is added to, so nothing is dropped.
                    GameNet.mRecvMsg = GameNet.mRecvMsg == null ? pMsg : GameNet.mRecvMsg + pMsg;
                }
            }
            if (pSocket == mSocket)
            {
                mIsConnected = false;
                SendMsg.mIsAbleSendMsg = false;
            }
            Debug.Log("与服务器断开连接");                      //DEBUG
        }

        /// <summary>
        /// Does nothing while disconnected.
        /// </summary>
        public void SendMessage(string pMsg)
        {
            if (!mIsConnected)
            {
                return;
            }
            try
            {
                mSocket.Send(Encoding.UTF8.GetBytes(pMsg));
            }
            catch (Exception e)
            {
                Debug.Log("发送失败: " + e.Message);
            }
        }

        public void CloseClient()
        {
            mIsConnected = false;
            if (mSocket != null)
            {
                mSocket.Close();
            }
        }
    }
}
