using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Mars
{
    /// <summary>
    /// Logging and small math/string helpers shared by the scripts.
    /// </summary>
    public static class Tools
    {
        public static void Log(object message) { Debug.Log(message); }
        public static void LogWarning(object message) { Debug.LogWarning(message); }
        public static void LogError(object message) { Debug.LogError(message); }

        /// <summary>MD5 of the UTF-8 text as 32 lower-case hex digits.</summary>
        public static string Md5_Encrypt(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>Reads a hexadecimal number, e.g. "f" gives 15.</summary>
        public static int ConvertNumber16to10(string hex)
        {
            return Convert.ToInt32(hex, 16);
        }

        /// <summary>Rotates a point around center about axis by angle degrees.</summary>
        public static Vector3 RotateRound(Vector3 position, Vector3 center, Vector3 axis, float angle)
        {
            return Quaternion.AngleAxis(angle, axis) * (position - center) + center;
        }
    }
}
