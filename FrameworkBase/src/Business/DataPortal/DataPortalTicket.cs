/*
 * Keeps a timestamp encrypted with DES under a caller-supplied key, so a data portal ticket can
 * later be checked against the same key and for its age. Renew, which the key constructor also
 * runs, stamps the current local time through Encrypt. Both checks run Decrypt and treat any
 * exception as an invalid ticket. KeyGet fits the text key to the algorithm's legal size and uses
 * it as both key and IV, so Renew and the checks must be given the same key string.
 */
namespace FrameworkBase.Business.DataPortal
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    using FrameworkBase.Data;

    /// <summary>
    /// Třída obsahující informaci o časovém razítku.
    /// </summary>
    [Serializable]
    public class DataPortalTicket : XmlSerializableBase
    {
        /// <summary>
        /// Encrypted local time. It stays null after the parameterless constructor until Renew
        /// runs; until then both checks return false, because Decrypt fails on null.
        /// </summary>
        private			 		byte[]	 _time			= null;

        private static byte[] KeyGet(SymmetricAlgorithm aAlgorithm, string aKey)
        {
            string key;

            if (aAlgorithm.LegalKeySizes.Length > 0)
            {
                // Legal sizes are given in bits, so shifting by 3 gives bytes. For DES both bounds
                // are 64 bits, which is 8 bytes. So "abc" becomes "abc" plus five spaces, and a
                // 12-character key keeps only its first 8 characters.
                int maxSize = aAlgorithm.LegalKeySizes[0].MaxSize >> 3;
                int minSize = aAlgorithm.LegalKeySizes[0].MinSize >> 3;

                // A null key throws here. Renew passes that exception on to its caller, while the
                // checks turn it into false.
                if (maxSize < aKey.Length)
                    key = aKey.Substring(0, maxSize);
                else if (minSize > aKey.Length)
                    key = aKey.PadRight(minSize);
                else key = aKey;
            }
            else key = aKey;

            // Characters outside ASCII become '?' bytes, so keys that differ only in such
            // characters give the same bytes.
            return Encoding.ASCII.GetBytes(key);
        }
        private static DateTime Decrypt(byte[] aData, string aKey)
        {
            SymmetricAlgorithm algorithm = new DESCryptoServiceProvider();
            byte[] key = KeyGet(algorithm, aKey);
            algorithm.Key = key;
            algorithm.IV = key;

            using (MemoryStream dataStream = new MemoryStream(aData, 0, aData.Length, false))
            {
                using (ICryptoTransform decryptor = algorithm.CreateDecryptor())
                {
                    using (CryptoStream stream = new CryptoStream(dataStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (BinaryReader reader = new BinaryReader(stream))
                        {
                            // Reads the 8-byte value that Encrypt wrote. A wrong key usually fails
                            // while the padding is removed and throws, and the callers turn that
                            // into false.
                            return DateTime.FromBinary(reader.ReadInt64());
                        }
                    }
                }
            }
        }
        private static byte[] Encrypt(DateTime aData, string aKey)
        {
            byte[] data;

            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // ToBinary keeps the DateTimeKind, so FromBinary gives back a local time that
                    // can be compared with DateTime.Now in ValidCheck.
                    writer.Write(aData.ToBinary());
                    writer.Flush();
                    data = stream.ToArray();
                }
            }

            SymmetricAlgorithm algorithm = new DESCryptoServiceProvider();
            byte[] key = KeyGet(algorithm, aKey);
            algorithm.Key = key;
            algorithm.IV = key;

            using (MemoryStream encryptedStream = new MemoryStream())
            {
                using (ICryptoTransform encryptor = algorithm.CreateEncryptor())
                {
                    using (CryptoStream encStream = new CryptoStream(encryptedStream, encryptor, CryptoStreamMode.Write))
                    {
                        encStream.Write(data, 0, data.Length);
                        // Writes the final padded block. With the default PKCS7 padding, the 8
                        // data bytes become 16 encrypted bytes.
                        encStream.FlushFinalBlock();
                    }
                }

                return encryptedStream.ToArray();
            }
        }
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public DataPortalTicket()
        {
        }
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="aKey">Klíč pro šifrování.</param>
        public DataPortalTicket(string aKey)
        {
            Renew(aKey);
        }
        /// <summary>
        /// Obnovení data v tiketu nastavením na aktuální.
        /// </summary>
        /// <param name="aKey">Klíč pro šifrování.</param>
        public void Renew(string aKey)
        {
            _time = Encrypt(DateTime.Now, aKey);
        }
        /// <summary>
        /// Kontrola, zda tiket je platný bez kontroly času.
        /// </summary>
        /// <param name="aKey">Klíč pro šifrování.</param>
        /// <returns></returns>
        public bool ValidCheckWithoutTimeout(string aKey)
        {
            try
            {
                Decrypt(_time, aKey);

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Kontrola, zda tiket je platný.
        /// </summary>
        /// <param name="aTimeout">Doba v sekundách, kdy je tiket platný.</param>
        /// <param name="aKey">Klíč pro šifrování.</param>
        /// <returns></returns>
        public bool ValidCheck(int aTimeout, string aKey)
        {
            DateTime time;

            try
            {
                time = Decrypt(_time, aKey);

                // A timeout of 0 means the ticket never expires. With a timeout of 60, a ticket
                // renewed 45 seconds ago passes and one renewed 61 seconds ago fails.
                return (((aTimeout == 0) || ((DateTime.Now - time).TotalSeconds <= aTimeout)));
            }
            catch
            {
                return false;
            }
        }
    }
}
