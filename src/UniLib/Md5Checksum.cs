/*
 * Computes an MD5 digest as 32 lowercase hex characters, either from a byte array or from a whole
 * file read into memory. Any exception, such as null data or an unreadable file, yields an empty
 * string instead.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace UniLib
{
    public static class Md5Checksum
    {
        public static string FromMemory(byte[] data)
        {
            try
            {
                using MD5 md5 = MD5.Create();
                byte[] hash = md5.ComputeHash(data);
                // BitConverter joins the bytes with dashes, so the dashes are stripped before
                // lowercasing.
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static string FromFile(string filename)
        {
            try
            {
                using MD5 md5 = MD5.Create();
                byte[] data = File.ReadAllBytes(filename);
                byte[] hash = md5.ComputeHash(data);
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }

}
