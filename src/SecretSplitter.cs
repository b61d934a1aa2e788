using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SecretSplittingLibrary {
    /// <summary>
    /// Provides methods for splitting a secret based on the random number technique, where the
    /// shards are random numbers combined with the secret by XOR
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = ".NET team design")]
    public static class SecretSplitter {
        /// <summary>
        /// Splits a secret represented as a string into a specified number of shards
        /// </summary>
        /// <param name="secret">The secret to split</param>
        /// <param name="count">The number of shards to produce</param>
        /// <returns>A collection of strings representing the shards</returns>
        /// <remarks>
        /// The secret is encoded using UTF8 and then divided as specified in the overloaded
        /// method SplitSecret().  Then, each shard is converted to a base64 string.  As a
        /// consequence of the minimum length requirement of the overloaded method SplitSecret(),
        /// the secret argument must not have zero length.
        /// </remarks>
        public static List<string> SplitSecretStringBase64(string secret, int count) {
            // Checked here so the exception names "secret". An empty string encodes to zero bytes,
            // which SplitSecret rejects.
            if (null == secret) throw new ArgumentNullException("secret");

            return SplitSecretBase64(Encoding.UTF8.GetBytes(secret), count);
        }

        /// <summary>
        /// Splits a secret represented as an array of bytes into a specified number of shards represented
        /// as base64 strings.
        /// </summary>
        /// <param name="secret">The secret to split</param>
        /// <param name="count">The number of shards to produce</param>
        /// <returns>A collection of strings representing the shards</returns>
        /// <remarks>
        /// The secret is divided as specified in the overloaded method SplitSecret().  Then, each
        /// shard is converted to a base64 string.  As a consequence of the minimum length requirement
        /// of the overloaded method SplitSecret(), the secret argument must not have zero length.
        /// </remarks>
        public static List<string> SplitSecretBase64(byte[] secret, int count) {
            if (null == secret) throw new ArgumentNullException("secret");

            List<byte[]> splits = SplitSecret(secret, count);

            List<string> stringSplits = new List<string>(splits.Count);

            // Shards keep their order, so the last string is the XOR'd shard. Joining does not
            // depend on order.
            foreach (byte[] split in splits)
                stringSplits.Add(Convert.ToBase64String(split));

            return stringSplits;
        }

        /// <summary>
        /// Joins a set of secret shards represented as base64 strings, first decoding them and then
        /// invoking the overloaded method JoinSecret()
        /// </summary>
        /// <param name="splitSecrets">The shards</param>
        /// <returns>The reconstructed secret encoded from bytes as UTF8 as a single string</returns>
        /// <remarks>Each base64 string is decoded into bytes, and the overloaded method JoinSecret()
        /// is invoked with the resulting collection of byte arrays.  If the splitSecrets argument is
        /// null, an ArgumentNullException is thrown.  Otherwise, see the remarks to the overloaded
        /// method JoinSecret() for the behaviors of this method relating to the various combinations
        /// of arguments.
        /// </remarks>
        public static string JoinSecretStringBase64(List<string> splitSecrets) {
            if (null == splitSecrets) throw new ArgumentNullException("splitSecrets");

            // An empty list makes JoinSecretBase64 return null, and GetString then throws
            // ArgumentNullException.
            return Encoding.UTF8.GetString(JoinSecretBase64(splitSecrets));
        }

        /// <summary>
        /// Joins a set of secret shards represented as base64 strings, first decoding them and then
        /// invoking the overloaded method JoinSecret()
        /// </summary>
        /// <param name="splitSecrets">The shards</param>
        /// <returns>The reconstructed secret</returns>
        /// <remarks>Each base64 string is decoded into bytes, and the overloaded method JoinSecret()
        /// is invoked with the resulting collection of byte arrays.  If the splitSecrets argument is
        /// null, an ArgumentNullException is thrown.  Otherwise, see the remarks to the overloaded
        /// method JoinSecret() for the behaviors of this method relating to the various combinations
        /// of arguments.
        /// </remarks>
        public static byte[] JoinSecretBase64(List<string> splitSecrets) {
            if (null == splitSecrets) throw new ArgumentNullException("splitSecrets");
            List<byte[]> decodedSplits = new List<byte[]>(splitSecrets.Count);

            foreach (string splitSecret in splitSecrets) {
                // A null entry throws an exception that carries no parameter name.
                if (null == splitSecret) throw new ArgumentNullException();
                // Invalid base64 throws FormatException from Convert.FromBase64String.
                decodedSplits.Add(Convert.FromBase64String(splitSecret));
            }

            return JoinSecret(decodedSplits);
        }

        /// <summary>
        /// Splits a secret represented as an array of bytes into a specified number of shards
        /// </summary>
        /// <param name="secret">The secret to split</param>
        /// <param name="count">The number of shards to produce</param>
        /// <returns>A collection of arrays representing the shards</returns>
        /// <remarks>
        /// The secret is split using a random number technique, where (count - 1) of the shards
        /// will be explicit random numbers, and the final is the XOR product of the random numbers and
        /// the secret.  Joining the secret back together may be performed by XOR'ing the random numbers
        /// in any order and in any combination, provided that all of the shards are specified.
        ///
        /// If the secret argument has zero length, an ArgumentException is thrown.
        /// If the count argument is less than two, an ArgumentException is thrown.
        /// </remarks>
        public static List<byte[]> SplitSecret(byte[] secret, int count) {
            // Null is reported here as ArgumentException, while the public wrappers report it as
            // ArgumentNullException first.
            if (null == secret || 0 == secret.Length) throw new ArgumentException("Non-empty value required", "secret");
            // Two shards is the minimum: one random shard and one XOR'd shard.
            if (count < 2) throw new ArgumentException("Must be greater than one", "count");

            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();

            List<byte[]> splitSecrets = new List<byte[]>(count);

            // Generates count - 1 random shards of the secret's length. Each one is needed,
            // because without any single shard the rest are indistinguishable from random bytes.
            for (int i = 0; i < count - 1; i++) {
                byte[] split = new byte[secret.Length];
                rng.GetBytes(split);
                splitSecrets.Add(split);
            }

            // Copy the secret so that XOR'ing into the last shard leaves the caller's array
            // unchanged.
            byte[] lastSplit = (byte[])secret.Clone();

            // Every random shard must already exist before this step. The last shard becomes
            // secret ^ r1 ^ ... ^ r(count-1), so XOR'ing all shards cancels each random. For
            // example, secret 0x5A and random 0x3C give 0x66, and 0x3C ^ 0x66 = 0x5A.
            foreach (byte[] split in splitSecrets) {
                for (int i = 0; i < lastSplit.Length; i++)
                    lastSplit[i] = (byte)(lastSplit[i] ^ split[i]);
            }

            splitSecrets.Add(lastSplit);

            return splitSecrets;
        }

        /// <summary>
        /// Joins a set of secret shards into a single secret
        /// </summary>
        /// <param name="splitSecrets">The shards</param>
        /// <returns>The reconstructed secret</returns>
        /// <remarks>
        /// If the splitSecrets argument is null, an ArgumentNullException is thrown.
        /// 
        /// If the items in the splitSecrets argument have different lengths, an ArgumentException is
        /// thrown.
        /// </remarks>
        public static byte[] JoinSecret(List<byte[]> splitSecrets) {
            if (null == splitSecrets) throw new ArgumentNullException();

            byte[] joined = null;

            foreach (byte[] split in splitSecrets) {
                if (null == split) throw new ArgumentNullException();

                // The first shard seeds the result as a copy, so the caller's arrays are never
                // modified. A list holding one shard returns a copy of that shard.
                if (null == joined) {
                    joined = (byte[])split.Clone();
                } else {
                    // Every shard is compared against the first shard's length. A mismatch throws
                    // instead of XOR'ing past the end of a shorter array.
                    if (split.Length != joined.Length) throw new ArgumentException("All secrets must be of the same length");

                    for (int i = 0; i < joined.Length; i++)
                        joined[i] = (byte)(joined[i] ^ split[i]);
                }
            }

            // Returns null when the list is empty. A missing or extra shard raises no error and
            // yields bytes unrelated to the secret.
            return joined;
        }
    }
}
