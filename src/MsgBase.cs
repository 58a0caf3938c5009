using System;
using System.Text;

namespace Mars
{
    /// <summary>
    /// PC mode's socket framing. The login server and the game server's login speak plain strings (the
    /// login server answers in base64); the game server's protocol messages carry a 10-byte head: the
    /// body's length and the protocol id (ServerType), each a big-endian int32, and two reserved bytes.
    /// </summary>
    public class MsgBase
    {
        public const int HeadLength = 10;

        public static byte[] EncodeString(string msg)
        {
            return Encoding.UTF8.GetBytes(msg);
        }

        /// <summary>The text of a receive buffer, without the unused zero bytes after it.</summary>
        public static string DecodeStringByUtf8(byte[] buff)
        {
            return Encoding.UTF8.GetString(buff).TrimEnd('\0');
        }

        public static string DecodeStringByBase64(byte[] buff)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(DecodeStringByUtf8(buff)));
        }

        public static byte[] EncodeGameServerData(int msgid, byte[] body)
        {
            byte[] data = new byte[HeadLength + body.Length];
            WriteInt(data, 0, body.Length);
            WriteInt(data, 4, msgid);
            Array.Copy(body, 0, data, HeadLength, body.Length);
            return data;
        }

        public static byte[] DecodeGameServerData(byte[] buff, int count, ref int msgid, ref int bodyLength, ref bool isFull)
        {
            int restLength = 0;
            return DecodeGameServerData(buff, count, ref msgid, ref bodyLength, ref isFull, ref restLength);
        }

        /// <summary>
        /// Reads the head at the buffer's start and returns the body's bytes that arrived; isFull when all
        /// did; restLength counts the bytes after the body (the next message's).
        /// </summary>
        public static byte[] DecodeGameServerData(byte[] buff, int count, ref int msgid, ref int bodyLength, ref bool isFull, ref int restLength)
        {
            bodyLength = ReadInt(buff, 0);
            msgid = ReadInt(buff, 4);
            int received = Math.Min(count - HeadLength, bodyLength);
            isFull = received == bodyLength;
            restLength = count - HeadLength - received;
            byte[] body = new byte[received];
            Array.Copy(buff, HeadLength, body, 0, received);
            return body;
        }

        static void WriteInt(byte[] data, int at, int value)
        {
            for (int i = 0; i < 4; i++)
                data[at + i] = (byte)(value >> (24 - 8 * i));
        }

        static int ReadInt(byte[] data, int at)
        {
            return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
        }
    }
}
