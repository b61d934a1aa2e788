/*
 * Xunit tests that fix the splitter's contract: split gives the requested number of shards, each
 * as long as the secret, and join turns them back into the secret in any order, while bad inputs
 * raise argument exceptions.
 */
using System;
using System.Collections.Generic;
using SecretSplittingLibrary;
using Xunit;

namespace SecretSplittingLibrary.Tests {
    public class SecretSplitterTests {
        [Fact]
        public void SplitGivesCountShardsOfSecretLengthThatJoinBack() {
            // The secret covers a zero byte and a high byte value.
            byte[] secret = { 1, 2, 3, 250, 0 };

            List<byte[]> shards = SecretSplitter.SplitSecret(secret, 3);

            Assert.Equal(3, shards.Count);
            Assert.All(shards, shard => Assert.Equal(secret.Length, shard.Length));
            Assert.Equal(secret, SecretSplitter.JoinSecret(shards));
        }

        [Fact]
        public void JoinGivesTextBackFromShardsInAnyOrder() {
            // Non-ASCII text and a reversed shard list check that the text comes back unchanged
            // whatever the shard order.
            List<string> shards = SecretSplitter.SplitSecretStringBase64("pâté – 秘密", 4);
            shards.Reverse();

            Assert.Equal("pâté – 秘密", SecretSplitter.JoinSecretStringBase64(shards));
        }

        [Fact]
        public void SplitRefusesEmptySecretAndCountUnderTwo() {
            // The second call uses a valid one-byte secret, so only the count can cause its
            // refusal.
            Assert.Equal("secret", Assert.Throws<ArgumentException>(() => SecretSplitter.SplitSecret(new byte[0], 2)).ParamName);
            Assert.Equal("count", Assert.Throws<ArgumentException>(() => SecretSplitter.SplitSecret(new byte[] { 1 }, 1)).ParamName);
        }

        [Fact]
        public void JoinRefusesNullShardAndShardsOfDifferentLengths() {
            Assert.Throws<ArgumentNullException>(() => SecretSplitter.JoinSecret(new List<byte[]> { new byte[] { 1 }, null }));
            Assert.Throws<ArgumentNullException>(() => SecretSplitter.JoinSecretBase64(new List<string> { "AQ==", null }));
            Assert.Throws<ArgumentException>(() => SecretSplitter.JoinSecret(new List<byte[]> { new byte[] { 1 }, new byte[] { 1, 2 } }));
        }
    }
}
