/*
 * Gives a yes/no integrity answer for a file and can render bytes as hex text.
 * CheckFileIsCorruptedOrNot computes the file's SHA-256 twice, once streamed through the shared
 * Sha256 instance by GetHashSha256 and once over the whole file read into memory. It reports true
 * only when the two digests agree byte for byte.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Class used to perform file checks
    /// </summary>
    public static class CheckAndVerifyFileHelper
    {
        /// <summary>
        /// Sha 256 Object
        /// </summary>
        private static SHA256 Sha256 = SHA256.Create();

        /// <summary>
        /// Check if the given file is corrupted or not
        /// </summary>
        /// <param name="fileName"> File name</param>
        /// <returns>Returns true if file is not corrupted or false if it is corrupted</returns>
        public static bool CheckFileIsCorruptedOrNot(string fileName)
        {
            bool isIntegrityIntact = true;
            byte[] hashBytes = GetHashSha256(fileName);
            using (SHA256 sha256Hash = SHA256.Create())
            {
                byte[] data = sha256Hash.ComputeHash(File.ReadAllBytes(fileName));
                bool arraysAreTheSame = true;
                // Both digests are 32 bytes, so indexing data by the length of hashBytes stays in
                // range, and the loop stops at the first differing byte.
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    if (hashBytes[i] != data[i])
                    {
                        arraysAreTheSame = false;
                        break;
                    }
                }

                if (arraysAreTheSame)
                {
                    isIntegrityIntact = true;
                }
                else
                {
                    isIntegrityIntact = false;
                }
            }

            return isIntegrityIntact;
        }

        /// <summary>
        /// Byte Array to string
        /// </summary>
        /// <param name="ba"> Byte  Array</param>
        /// <returns>Converted string</returns>
        public static string ByteArrayToString(byte[] ba)
        {
            // Each byte becomes two lowercase hex digits, so {0x0A, 0xFF} gives "0aff" and an
            // empty array gives an empty string; the builder reserves exactly that length.
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Get Hash Sha256 of file
        /// </summary>
        /// <param name="filename"> File name</param>
        /// <returns>Returns the file sha</returns>
        private static byte[] GetHashSha256(string filename)
        {
            // The file is hashed as a stream rather than loaded whole, and File.OpenRead throws if
            // the file is missing.
            using (FileStream fs = File.OpenRead(filename))
            {
                return Sha256.ComputeHash(fs);
            }
        }
    }
}
