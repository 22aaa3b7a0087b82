/*
 * Client for the game server over TCP, exchanging length-prefixed protobuf frames. Connect starts
 * a background thread that connects and then reads frames; that thread never runs callbacks itself
 * but posts them to a locked inbox. Update drains the inbox on the caller's thread, giving each
 * reply to the listener for its command and clearing the first pending timeout that waits for it.
 * It then expires overdue timeouts and shows or hides a screensaver mask. The reader thread shares
 * only the stream, the connection flags and the inbox with the rest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using PB;
using ProtoBuf;

namespace BeldeVia
{
    // TCP client of the game server: each frame is a PB.MSG_HEAD (msg_len = header + body, msg_cmd), little-endian, then the protobuf body.
    public class CPackageTransceiver
    {
        /// <summary>
        /// A reply deadline passed to Request: it clears when a frame with ReplyCmd arrives, and
        /// otherwise calls OnTimeout with ret_offline_wait_overtime after Seconds. With Mask set,
        /// the screensaver mask is up from MaskDelay seconds after sending until the entry clears.
        /// </summary>
        public class MsgTimeout
        {
            public MSG_CMD ReplyCmd;
            public float Seconds;
            public Action<e_return_code> OnTimeout;
            public bool Mask;
            public float MaskDelay;
            /// <summary>
            /// Set by Request from the transceiver's stopwatch, in seconds.
            /// </summary>
            public double SentAt;

            public MsgTimeout(MSG_CMD replyCmd, float seconds, Action<e_return_code> onTimeout, bool mask, float maskDelay)
            {
                ReplyCmd = replyCmd;
                Seconds = seconds;
                OnTimeout = onTimeout;
                Mask = mask;
                MaskDelay = maskDelay;
            }
        }

        private class Listener
        {
            /// <summary>
            /// Protobuf type that every body of this command is deserialized into.
            /// </summary>
            public Type BodyType;
            public Action<object> Callback;
        }

        /// <summary>
        /// Two uint32 fields, msg_len then msg_cmd.
        /// </summary>
        public const int HeadSize = 8;
        public static readonly CPackageTransceiver GameServer = new CPackageTransceiver();

        private readonly Dictionary<MSG_CMD, Listener> mListeners = new Dictionary<MSG_CMD, Listener>();
        private readonly List<MsgTimeout> mPending = new List<MsgTimeout>();
        private readonly Queue<Action> mInbox = new Queue<Action>();
        private readonly Stopwatch mClock = Stopwatch.StartNew();
        private TcpClient mClient;
        private NetworkStream mStream;
        private volatile bool mConnected;
        private volatile bool mConnecting;
        private bool mMaskOn;

        public bool IsConnected
        {
            get { return mConnected; }
        }

        // True while a request still waits for its reply (hosts and tests step frames until it clears).
        public bool Waiting
        {
            // Also true during Connect, until the connect result has been posted.
            get { return mPending.Count > 0 || mConnecting; }
        }

        public void RegisterListener(MSG_CMD cmd, Type bodyType, Action<object> callback)
        {
            Listener listener;
            // A later registration for the same command adds its callback but keeps the first
            // BodyType; the new bodyType is ignored.
            if (mListeners.TryGetValue(cmd, out listener))
            {
                listener.Callback += callback;
            }
            else
            {
                mListeners[cmd] = new Listener { BodyType = bodyType, Callback = callback };
            }
        }

        public void RemoveListener(MSG_CMD cmd, Action<object> callback)
        {
            Listener listener;
            if (!mListeners.TryGetValue(cmd, out listener)) return;
            listener.Callback -= callback;
            // The entry is dropped with its last callback, so Dispatch then skips that command.
            if (listener.Callback == null) mListeners.Remove(cmd);
        }

        // Opens the socket on a background thread, which then reads frames; done(ok) runs on the main thread.
        public void Connect(string host, int port, Action<bool> done)
        {
            // Drops any earlier connection first; its reader thread ends when reading from the
            // closed socket fails.
            Close();
            TcpClient client = new TcpClient();
            client.NoDelay = true;
            mClient = client;
            mConnecting = true;
            // The thread captures this client, so at its end it can tell whether a newer Connect
            // replaced it.
            Thread thread = new Thread(() => Receive(client, host, port, done));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Close()
        {
            // mConnecting is left as is; a connect in progress clears it itself.
            mConnected = false;
            if (mClient != null) mClient.Close();
            mClient = null;
            mStream = null;
        }

        public void Request(MSG_CMD cmd, MsgTimeout timeout)
        {
            Request(cmd, timeout, null);
        }

        public void Request(MSG_CMD cmd, MsgTimeout timeout, object body)
        {
            if (timeout != null)
            {
                // The timeout is queued even when the send below is skipped, so a request made
                // while offline still times out and reports through OnTimeout.
                timeout.SentAt = mClock.Elapsed.TotalSeconds;
                mPending.Add(timeout);
            }
            NetworkStream stream = mStream;
            if (!mConnected || stream == null) return;
            try
            {
                byte[] frame = Pack(cmd, body);
                // Written on the caller's thread; a failed write closes the connection.
                stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("CPackageTransceiver: send failed: " + e.Message);
                Close();
            }
        }

        // Called once a frame by GameManager: dispatches the replies received, then reports timeouts.
        public void Update()
        {
            while (true)
            {
                Action action;
                // The lock covers only the dequeue, so actions run unlocked and may post or send
                // more.
                lock (mInbox)
                {
                    if (mInbox.Count == 0) break;
                    action = mInbox.Dequeue();
                }
                action();
            }
            double now = mClock.Elapsed.TotalSeconds;
            bool mask = false;
            for (int i = 0; i < mPending.Count; i++)
            {
                MsgTimeout t = mPending[i];
                if (now - t.SentAt >= t.Seconds)
                {
                    // Steps back after the removal so the next entry is not skipped. With Seconds
                    // 10, MaskDelay 1 and Mask true, the mask is on from 1 s to 10 s after
                    // sending; at 10 s the entry goes and OnTimeout runs.
                    mPending.RemoveAt(i--);
                    if (t.OnTimeout != null) t.OnTimeout(e_return_code.ret_offline_wait_overtime);
                }
                else if (t.Mask && now - t.SentAt >= t.MaskDelay)
                {
                    mask = true;
                }
            }
            // Called every frame; SetMask acts only when the wanted state changes.
            SetMask(mask);
        }

        public static byte[] Pack(MSG_CMD cmd, object body)
        {
            MemoryStream ms = new MemoryStream();
            // Reserves the header and serializes the body after it, so msg_len counts both: a
            // 12-byte body gives msg_len 20, and a null body gives a bare 8-byte frame.
            ms.SetLength(HeadSize);
            ms.Position = HeadSize;
            if (body != null) Serializer.NonGeneric.Serialize(ms, body);
            MSG_HEAD head = new MSG_HEAD();
            head.msg_len = (uint)ms.Length;
            head.msg_cmd = (uint)cmd;
            ms.Position = 0;
            // BinaryWriter writes each uint32 little-endian over the reserved 8 bytes; ToArray
            // returns the whole stream whatever the Position.
            BinaryWriter writer = new BinaryWriter(ms);
            writer.Write(head.msg_len);
            writer.Write(head.msg_cmd);
            return ms.ToArray();
        }

        // Reads one frame; false at the end of the stream.
        public static bool ReadFrame(Stream stream, out MSG_CMD cmd, out byte[] body)
        {
            cmd = 0;
            body = null;
            byte[] headBytes = new byte[HeadSize];
            if (!ReadFully(stream, headBytes)) return false;
            BinaryReader reader = new BinaryReader(new MemoryStream(headBytes));
            MSG_HEAD head = new MSG_HEAD();
            head.msg_len = reader.ReadUInt32();
            head.msg_cmd = reader.ReadUInt32();
            // A length shorter than the header is treated like the end of the stream and stops the
            // reader; a length of exactly 8 gives an empty body, which ReadFully accepts at once.
            if (head.msg_len < HeadSize) return false;
            body = new byte[head.msg_len - HeadSize];
            cmd = (MSG_CMD)head.msg_cmd;
            return ReadFully(stream, body);
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                // Read returns 0 at the end of the stream, and a frame cut short counts as that
                // end.
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        private void Receive(TcpClient client, string host, int port, Action<bool> done)
        {
            try
            {
                // Blocking connect, run on this background thread.
                client.Connect(host, port);
                mStream = client.GetStream();
                mConnected = true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("CPackageTransceiver: cannot connect to " + host + ":" + port + ": " + e.Message);
                // done runs later from Update; mConnecting is cleared only after posting, so
                // Waiting stays true until the result is queued.
                Post(() => { if (done != null) done(false); });
                mConnecting = false;
                return;
            }
            Post(() => { if (done != null) done(true); });
            mConnecting = false;
            try
            {
                NetworkStream stream = client.GetStream();
                MSG_CMD cmd;
                byte[] body;
                while (ReadFrame(stream, out cmd, out body))
                {
                    // cmd and body are declared outside the loop, so each frame's values are
                    // copied before the lambda captures them.
                    MSG_CMD c = cmd;
                    byte[] b = body;
                    Post(() => Dispatch(c, b));
                }
            }
            catch (Exception)
            {
            }
            // Read errors, such as those after Close shuts the socket, just end the loop. Only the
            // still-current client clears mConnected, so an old thread cannot mark a newer
            // connection down.
            if (mClient == client) mConnected = false;
        }

        private void Post(Action action)
        {
            lock (mInbox)
            {
                mInbox.Enqueue(action);
            }
        }

        private void Dispatch(MSG_CMD cmd, byte[] body)
        {
            // Only the first pending timeout for this command is cleared, and it is cleared even
            // when no listener is registered.
            int index = mPending.FindIndex(t => t.ReplyCmd == cmd);
            if (index >= 0) mPending.RemoveAt(index);
            Listener listener;
            if (!mListeners.TryGetValue(cmd, out listener)) return;
            object msg = Serializer.NonGeneric.Deserialize(listener.BodyType, new MemoryStream(body));
            listener.Callback(msg);
        }

        private void SetMask(bool on)
        {
            if (on == mMaskOn) return;
            mMaskOn = on;
            if (on)
            {
                // The screensaver window is opened first if it does not exist yet; turning it off
                // needs no open.
                if (!Window<WndScreensaver>.Exist) Window<WndScreensaver>.Instance.Open();
                Window<WndScreensaver>.Instance.TurnOn();
            }
            else if (Window<WndScreensaver>.Exist)
            {
                Window<WndScreensaver>.Instance.TurnOff();
            }
        }
    }
}
