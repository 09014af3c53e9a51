/*
 * The cryptography of the wallet. Each wallet has one random data key (an AES-256 key and a MAC
 * key). The password envelope, which the converter carries as the wallet's password hash, holds
 * that data key wrapped under a key derived from the password with PBKDF2 (Rfc2898DeriveBytes,
 * SHA-256), and, once an emergency reset card exists, wrapped a second time under a key derived
 * from the card's four reset keys. Card payloads and embedded files are AES-256-CBC with a random
 * IV followed by an HMAC-SHA256 over IV and cipher text. Their content hashes are HMACs of the
 * plain text under a key derived from the data key, so equal contents give equal hashes within
 * one wallet and nothing is learnt without the key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DBWalletDotNet.Internal
{
    /// <summary>The data key of one wallet.</summary>
    internal sealed class DataKey : IDisposable
    {
        internal readonly byte[] Cipher;
        internal readonly byte[] Mac;
        internal readonly byte[] Hash;

        internal DataKey(byte[] material)
        {
            Cipher = new byte[32];
            Mac = new byte[32];
            Buffer.BlockCopy(material, 0, Cipher, 0, 32);
            Buffer.BlockCopy(material, 32, Mac, 0, 32);
            using (var h = new HMACSHA256(Mac))
                Hash = h.ComputeHash(Encoding.ASCII.GetBytes("content-hash"));
        }

        /// <summary>Makes a new random data key.</summary>
        internal static DataKey NewRandom()
        {
            return new DataKey(WalletCrypto.Random(64));
        }

        /// <summary>The 64 bytes the envelope wraps.</summary>
        internal byte[] Material()
        {
            var m = new byte[64];
            Buffer.BlockCopy(Cipher, 0, m, 0, 32);
            Buffer.BlockCopy(Mac, 0, m, 32, 32);
            return m;
        }

        /// <summary>Wipes the key bytes.</summary>
        public void Dispose()
        {
            Array.Clear(Cipher, 0, Cipher.Length);
            Array.Clear(Mac, 0, Mac.Length);
            Array.Clear(Hash, 0, Hash.Length);
        }
    }

    /// <summary>Key derivation, envelope and payload encryption.</summary>
    internal static class WalletCrypto
    {
        internal const int Iterations = 100000;
        private const int SaltLength = 16;
        private static readonly byte[] EnvelopeMagic = Encoding.ASCII.GetBytes("WENV");

        /// <summary>Cryptographically random bytes.</summary>
        internal static byte[] Random(int count)
        {
            var b = new byte[count];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(b);
            return b;
        }

        /// <summary>Derives the 64-byte key-encryption key from a secret and a salt.</summary>
        private static DataKey Derive(string secret, byte[] salt, int iterations)
        {
            var bytes = Encoding.UTF8.GetBytes(secret ?? string.Empty);
            using (var kdf = new Rfc2898DeriveBytes(bytes, salt, iterations, HashAlgorithmName.SHA256))
                return new DataKey(kdf.GetBytes(64));
        }

        /// <summary>Makes the envelope for a data key under a password, keeping a recovery part if given.</summary>
        internal static byte[] MakeEnvelope(DataKey dataKey, string password, byte[] recovery)
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                var salt = Random(SaltLength);
                w.Write(EnvelopeMagic);
                w.Write((short)1);
                w.Write(Iterations);
                w.Write(salt);
                using (var kek = Derive(password, salt, Iterations))
                    WalletModel.WriteBytes(w, Encrypt(kek, dataKey.Material()));
                WalletModel.WriteBytes(w, recovery);
                w.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>Unwraps the data key with a password; null when the password is wrong.</summary>
        internal static DataKey OpenEnvelope(byte[] envelope, string password)
        {
            ReadEnvelope(envelope, out int iterations, out byte[] salt, out byte[] wrapped, out _);
            using (var kek = Derive(password, salt, iterations))
            {
                var material = TryDecrypt(kek, wrapped);
                return material == null || material.Length != 64 ? null : new DataKey(material);
            }
        }

        /// <summary>The recovery part of an envelope, or null.</summary>
        internal static byte[] RecoveryPart(byte[] envelope)
        {
            ReadEnvelope(envelope, out _, out _, out _, out byte[] recovery);
            return recovery;
        }

        /// <summary>The same envelope with another recovery part.</summary>
        internal static byte[] ReplaceRecovery(byte[] envelope, byte[] recovery)
        {
            ReadEnvelope(envelope, out int iterations, out byte[] salt, out byte[] wrapped, out _);
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write(EnvelopeMagic);
                w.Write((short)1);
                w.Write(iterations);
                w.Write(salt);
                WalletModel.WriteBytes(w, wrapped);
                WalletModel.WriteBytes(w, recovery);
                w.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>Wraps the data key under the four reset keys of an emergency reset card.</summary>
        internal static byte[] MakeRecoveryPart(DataKey dataKey, string resetKeys)
        {
            var salt = Random(SaltLength);
            using (var kek = Derive(resetKeys, salt, Iterations))
            {
                var wrapped = Encrypt(kek, dataKey.Material());
                var part = new byte[SaltLength + wrapped.Length];
                Buffer.BlockCopy(salt, 0, part, 0, SaltLength);
                Buffer.BlockCopy(wrapped, 0, part, SaltLength, wrapped.Length);
                return part;
            }
        }

        /// <summary>Unwraps the data key from an envelope's recovery part with the joined reset keys; null when they are wrong or there is none.</summary>
        internal static DataKey OpenRecoveryPart(byte[] envelope, string resetKeys)
        {
            var part = RecoveryPart(envelope);
            if (part == null || part.Length <= SaltLength)
                return null;
            var salt = new byte[SaltLength];
            var wrapped = new byte[part.Length - SaltLength];
            Buffer.BlockCopy(part, 0, salt, 0, SaltLength);
            Buffer.BlockCopy(part, SaltLength, wrapped, 0, wrapped.Length);
            using (var kek = Derive(resetKeys, salt, Iterations))
            {
                var material = TryDecrypt(kek, wrapped);
                return material == null || material.Length != 64 ? null : new DataKey(material);
            }
        }

        private static void ReadEnvelope(byte[] envelope, out int iterations, out byte[] salt, out byte[] wrapped, out byte[] recovery)
        {
            try
            {
                using (var r = new BinaryReader(new MemoryStream(envelope ?? new byte[0])))
                {
                    var magic = r.ReadBytes(EnvelopeMagic.Length);
                    for (int i = 0; i < EnvelopeMagic.Length; i++)
                        if (magic[i] != EnvelopeMagic[i])
                            throw new WalletCorruptException();
                    if (r.ReadInt16() != 1)
                        throw new WalletCorruptException();
                    iterations = r.ReadInt32();
                    salt = r.ReadBytes(SaltLength);
                    wrapped = WalletModel.ReadBytes(r);
                    recovery = WalletModel.ReadBytes(r);
                    if (iterations < 1 || wrapped == null)
                        throw new WalletCorruptException();
                }
            }
            catch (Exception ex) when (ex is EndOfStreamException || ex is IndexOutOfRangeException)
            {
                throw new WalletCorruptException();
            }
        }

        /// <summary>AES-256-CBC with a random IV, then an HMAC over IV and cipher text.</summary>
        internal static byte[] Encrypt(DataKey key, byte[] plain)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key.Cipher;
                aes.GenerateIV();
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                byte[] cipher;
                using (var enc = aes.CreateEncryptor())
                    cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
                var result = new byte[16 + cipher.Length + 32];
                Buffer.BlockCopy(aes.IV, 0, result, 0, 16);
                Buffer.BlockCopy(cipher, 0, result, 16, cipher.Length);
                using (var h = new HMACSHA256(key.Mac))
                {
                    var mac = h.ComputeHash(result, 0, 16 + cipher.Length);
                    Buffer.BlockCopy(mac, 0, result, 16 + cipher.Length, 32);
                }
                return result;
            }
        }

        /// <summary>Decrypts what Encrypt made; null when the MAC does not match.</summary>
        internal static byte[] TryDecrypt(DataKey key, byte[] blob)
        {
            if (blob == null || blob.Length < 16 + 16 + 32 || (blob.Length - 48) % 16 != 0)
                return null;
            int cipherLength = blob.Length - 48;
            using (var h = new HMACSHA256(key.Mac))
            {
                var mac = h.ComputeHash(blob, 0, 16 + cipherLength);
                int diff = 0;
                for (int i = 0; i < 32; i++)
                    diff |= mac[i] ^ blob[16 + cipherLength + i];
                if (diff != 0)
                    return null;
            }
            using (var aes = Aes.Create())
            {
                aes.Key = key.Cipher;
                var iv = new byte[16];
                Buffer.BlockCopy(blob, 0, iv, 0, 16);
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (var dec = aes.CreateDecryptor())
                    return dec.TransformFinalBlock(blob, 16, cipherLength);
            }
        }

        /// <summary>The keyed content hash of plain data.</summary>
        internal static byte[] ContentHash(DataKey key, byte[] plain)
        {
            using (var h = new HMACSHA256(key.Hash))
                return h.ComputeHash(plain);
        }

        /// <summary>Packs bytes two to a short, low byte first (an odd last byte is padded with 0).</summary>
        internal static short[] ToShorts(byte[] data)
        {
            if (data == null)
                return new short[0];
            var result = new short[(data.Length + 1) / 2];
            for (int i = 0; i < data.Length; i++)
                result[i / 2] |= (short)(data[i] << ((i % 2) * 8));
            return result;
        }

        /// <summary>Unpacks shorts into bytes, low byte first.</summary>
        internal static byte[] FromShorts(short[] data)
        {
            if (data == null)
                return null;
            var result = new byte[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                result[i * 2] = (byte)(data[i] & 0xFF);
                result[i * 2 + 1] = (byte)((data[i] >> 8) & 0xFF);
            }
            return result;
        }
    }
}
