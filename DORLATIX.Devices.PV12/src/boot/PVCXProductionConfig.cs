/*
 * Holds a unit's production data, a serial number and 32 bytes of signature data, and converts it
 * to and from a fixed binary layout. Helpers derive such data from the unit's hardware GUID,
 * either as an MD5 digest or as an RSA signature over SHA-1, and can verify such a signature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace DORLATIX.Devices.PV12.boot
{
    public class PVCXProductionConfig
    {
        const int SN_MAX = 24;
        const int GUID_HASH_LEN = 32;

        public string SerialNumber { get; set; } // max 24 byte
        public byte[] SignedGuid { get; set; }

        /// <summary>
        /// Runs MD5 over 32 bytes: the GUID's bytes followed by the bytes of a fixed second GUID.
        /// The digest returned is 16 bytes long.
        /// </summary>
        public static byte[] SignGuid(Guid guid)
        {
            using (MD5 md5Hash = MD5.Create())
            {
                byte[] hash = new byte[GUID_HASH_LEN];
                byte[] guidBuf = guid.ToByteArray();
                byte[] saltBuf = Guid.Parse("{00000000-0000-0000-0000-000000000000}").ToByteArray();
                guidBuf.CopyTo(hash, 0);
                saltBuf.CopyTo(hash, 16);
                return md5Hash.ComputeHash(hash);
            }
        }

        /// <summary>
        /// rsaKeyXml must include the private key to sign. The signature is as long as the key's
        /// modulus and replaces SignedGuid.
        /// </summary>
        public void GenerateSignature(Guid deviceGuid, /* hw guid from PVCX device */ string rsaKeyXml)
        {
            using (RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider())
            {
                RSAalg.FromXmlString(rsaKeyXml);
                byte[] sig = RSAalg.SignData(deviceGuid.ToByteArray(), SHA1.Create());
                SignedGuid = sig;
            }
        }

        public bool CheckSignature(Guid deviceGuid, byte[] signature, string publicRsaKeyXml)
        {
            using (RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider())
            {
                RSAalg.FromXmlString(publicRsaKeyXml);
                return RSAalg.VerifyData(deviceGuid.ToByteArray(), SHA1.Create(), signature);
            }
        }

        /// <summary>
        /// Layout: bytes 0-23 hold the UTF-8 serial, cut at 24 bytes and zero-padded; bytes 24-55
        /// hold the first 32 bytes of SignedGuid; the rest is zero. size must be at least 56 and
        /// SignedGuid at least 32 bytes long, or BlockCopy throws.
        /// </summary>
        public byte[] ToBinary(int size = 64)
        {
            byte[] sn = Encoding.UTF8.GetBytes(SerialNumber);
            byte[] buf = new byte[size];
            if (sn.Length < SN_MAX)
                Buffer.BlockCopy(sn, 0, buf, 0, sn.Length);
            else
                Buffer.BlockCopy(sn, 0, buf, 0, SN_MAX);
            Buffer.BlockCopy(SignedGuid, 0, buf, SN_MAX, GUID_HASH_LEN);
            return buf;
        }

        /// <summary>
        /// Reads the same layout at offset. NUL padding is trimmed from the serial, and a serial
        /// cut mid-character decodes with a replacement character.
        /// </summary>
        public static PVCXProductionConfig FromBinary(byte[] data, int offset)
        {
            PVCXProductionConfig result = new PVCXProductionConfig();
            string name = Encoding.UTF8.GetString(data, offset, SN_MAX);
            result.SerialNumber = name.Trim('\0');
            result.SignedGuid = new byte[GUID_HASH_LEN];
            Buffer.BlockCopy(data, offset + SN_MAX, result.SignedGuid, 0, GUID_HASH_LEN);
            return result;
        }
    }
}
