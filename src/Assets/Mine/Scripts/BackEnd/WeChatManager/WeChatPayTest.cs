/*
 * Drives a payment test screen over a TCP connection that Start opens. The pay button sends a
 * comma-separated purchase request. A background thread puts server replies into a locked queue,
 * and Update handles one reply per frame on the main thread. A "WeChatPay" reply with at least
 * eight fields is copied into the public fields and passed to WeChatComponent, whose callback
 * later reports the client's result; a "sendProps" reply updates the result panel and sends an
 * answer to the server. Close shuts the socket and threads when the app quits or the object is
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.IO;

//--------------文件描述---------------
//  使用微信支付参照
//
//-------------------------------------

public class WeChatPayTest : MonoBehaviour
{
    /// <summary>
    /// Built in Start from serverIP and serverPort, and used by both the send and receive paths.
    /// </summary>
    private EndPoint remoteEndPoint;
    private Socket tcpSocket;
    private Thread receiveThread;
    private Thread sendThread;

    //微信支付的参数
    public string appid;                //公众账号ID
    public string mch_id;               //商户号
    public string prepayid;             //预支付交易会话ID
    public string noncestr;             //随机字符串
    public string timestamp;            //时间戳
    public string packageValue;         //扩展字段
    public string sign;                 //签名

    //支付宝的参数
    public string aliPreOrder;

    public string serverIP = "203.0.113.10";
    public int serverPort = 7577;
    /// <summary>
    /// The receive thread fills this queue and Update empties it, so every access goes through
    /// lock(netMsg).
    /// </summary>
    private Queue<string> netMsg = new Queue<string>();
    /// <summary>
    /// Becomes field 0 of the request sent by the pay button, and is also one of the tags Update
    /// matches in replies.
    /// </summary>
    public string sendMsgType = "WeChatPay";

    private WeChatComponent weChatComponent;

    // Use this for initialization
    void Start()
    {
        Debug.Log(IPManager.GetLocalIPAddress());

        // The scene must contain an object named WeChatComponent; this subscription is how client
        // pay results reach WeChatPayCallback.
        weChatComponent = GameObject.Find("WeChatComponent").GetComponent<WeChatComponent>();
        weChatComponent.weChatPayCallback += WeChatPayCallback;
        transform.Find("PayBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            RequestPayment(sendMsgType, "1001", 1);
        });

        // Connect runs synchronously inside Start, so that frame waits until the connection
        // succeeds or Connect throws.
        tcpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        remoteEndPoint = new IPEndPoint(IPAddress.Parse(serverIP), serverPort);
        tcpSocket.Connect(remoteEndPoint);

        receiveThread = new Thread(ReceiveMsg);
        receiveThread.Start();
        receiveThread.IsBackground = true; 
    }

    /// <summary>
    /// Codes 0, 1 and 2 become success, failure and cancel; any other code leaves stateStr empty,
    /// but the line is still appended and the panel shown.
    /// </summary>
    private void WeChatPayCallback(int state)
    {
        string stateStr = string.Empty;
        switch (state)
        {
            case 0:
                stateStr = "成功";
                break;
            case 1:
                stateStr = "失败";
                break;
            case 2:
                stateStr = "取消";
                break;
            default:
                break;
        }

        Text text = transform.Find("PayResult/clientText").GetComponent<Text>();
        text.text += "...收到微信客户端的支付结果:" + stateStr;
        transform.Find("PayResult").gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds msgType,goodsID,buyCount; for example, the button sends "WeChatPay,1001,1".
    /// </summary>
    public void RequestPayment(string msgType, string goodsID, int buyCount)
    {
        SendToServer(msgType + "," + goodsID + "," + buyCount);
    }

    // Update is called once per frame
    public void Update()
    {
        // The lock covers only the dequeue, so the receive thread waits briefly, and at most one
        // message is handled per frame.
        string msg = null;
        lock (netMsg)
        {
            if (netMsg.Count > 0)
            {
                msg = netMsg.Dequeue();
            }
        }
        if (msg != null)
        {
            // Field 0 is the reply type; the length checks drop short replies, which keeps the
            // index reads below in range.
            string[] strs = msg.Split(',');
            switch (strs[0])
            {
                case "WeChatPay":
                    if (strs.Length < 8)
                    {
                        break;
                    }
                    Debug.Log("WeChatPay");
                    WeChatPay(strs);
                    break;
                case "sendProps":
                    if (strs.Length < 4)
                    {
                        break;
                    }
                    Text text = transform.Find("PayResult/serverText").GetComponent<Text>();
                    text.text += "...现在收到服务器发放的道具";
                    transform.Find("PayResult").gameObject.SetActive(true);

                    // Sends fields 1 to 3 of the reply back to the server.
                    string sendMsg = "getProps" + strs[1] + "," +strs[2]+","+ strs[3];
                    SendToServer(sendMsg);
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Update has already ensured at least 8 fields; fields 1 to 7 fill appid through sign in
    /// order.
    /// </summary>
    private void WeChatPay(string[] parameter)
    {
        Debug.Log("获取到微信支付参数:");
        appid = parameter[1];
        mch_id = parameter[2];
        prepayid = parameter[3];
        noncestr = parameter[4];
        timestamp = parameter[5];
        packageValue = parameter[6];
        sign = parameter[7];

        Debug.Log("执行微信支付");
        weChatComponent.WeChatPay(appid, mch_id, prepayid, noncestr, timestamp, sign);
    }

    private void ReceiveMsg()
    {
        // Each read of up to 1024 bytes is decoded as UTF-8 and queued as one message; a zero-byte
        // read queues nothing and the loop reads again.
        byte[] data = new byte[1024];
        while (true)
        {
            int dataLength = tcpSocket.ReceiveFrom(data, ref remoteEndPoint);
            if (dataLength > 0)
            {
                string msg = System.Text.Encoding.UTF8.GetString(data, 0, dataLength);
                lock (netMsg)
                {
                    netMsg.Enqueue(msg);
                }
                Debug.Log("收到的服务器消息是:" + msg);
            }
        }
    }

    public void SendToServer(string str)
    {
        // Each send runs on its own new thread so the main thread never waits on the socket;
        // sendThread keeps only the most recent one.
        sendThread = new Thread(() =>
          {
              byte[] data = System.Text.Encoding.UTF8.GetBytes(str);
              tcpSocket.SendTo(data, remoteEndPoint);
              sendThread.Abort();
          });
        sendThread.Start();
    }

    /// <summary>
    /// Both OnApplicationQuit and OnDestroy call this, so it can run more than once; the null
    /// checks cover fields that were never assigned.
    /// </summary>
    void Close()
    {
        if (tcpSocket != null)
        {
            tcpSocket.Close();
        }

        if (sendThread != null)
        {
            sendThread.Abort();
        }
        if (receiveThread != null)
        {
            receiveThread.Abort();
        }
    }
    void OnApplicationQuit()
    {
        Close();
    }

    void OnDestroy()
    {
        Close();
    }
}
