/*
 * Tests for the data security providers, each used through its interface. Each provider is built,
 * given an algorithm (and a key, where it needs one) through Init, and only then asked to hash,
 * encrypt or mask. Init can be called again to change the key, and after CloseDown the provider
 * can no longer be used.
 */
using System;
using System.Security.Cryptography;
using Eltelix.DataSecurity;
using Xunit;

public class DataSecurityTests {
    [Fact]
    public void RandomString_IsBase64OfRequestedByteCount_AndNewEachCall() {
        IBBRandomnessProvider random = new RandomnessProvider();
        string first = random.GenerateString(24);
        Assert.Equal(24, Convert.FromBase64String(first).Length);
        // Two independent 24-byte random values are practically never equal, so an equal pair
        // means the generator repeats itself.
        Assert.NotEqual(first, random.GenerateString(24));
    }

    [Theory]
    [InlineData(HashAlgorhithm.MD5, "kAFQmDzST7DWlj99KOF/cg==")]
    [InlineData(HashAlgorhithm.SHA1, "qZk+NkcGgWq6PiVxeFDCbJzQ2J0=")]
    [InlineData(HashAlgorhithm.SHA256, "ungWv48Bz+pBQUDeXa4iI7ADYaOWF3qctBD/YfIAFa0=")]
    [InlineData(HashAlgorhithm.SHA384, "ywB1P0WjXou1oD1pmsZQBycsMqsO3tFjGotgWkP/W+2AhgcroefMI1i67KE0yCWn")]
    [InlineData(HashAlgorhithm.SHA512, "3a81oZNherrMQXNJriBBMRLm+k6JqX6iCp7u5ktV05ohkpkqJ0/BqDa6PCOj/uu9RU1EI2Q86A4qmslPpUyknw==")]
    public void Hash_GivesTheAlgorithmsDigestAsBase64(HashAlgorhithm algorhithm, string expected) {
        IBBHashProvider hash = new HashProvider();
        hash.Init(algorhithm);
        Assert.Equal(expected, hash.Hash("abc"));
    }

    // HMACSHA1's value is HMAC-SHA1 under the SHA-256 hash of "key".
    [Theory]
    [InlineData(KeyedHashAlgorhithm.HMACSHA1, 20, "GyyD8NtpRld6Ih9MNabwhcyleTw=")]
    [InlineData(KeyedHashAlgorhithm.MACTripleDES, 8, null)]
    public void KeyedHash_DependsOnTheKeyGivenToInit(KeyedHashAlgorhithm algorhithm, int length, string expected) {
        IBBKeyedHashProvider keyed = new KeyedHashProvider();
        keyed.Init(algorhithm, "key");
        string hash = keyed.Hash("abc");
        Assert.Equal(length, Convert.FromBase64String(hash).Length);
        if (expected != null) Assert.Equal(expected, hash);

        // Calling Init again with the same key must give the same hash, so Init fully replaces the
        // earlier keyed state.
        keyed.Init(algorhithm, "key");
        Assert.Equal(hash, keyed.Hash("abc"));
        keyed.Init(algorhithm, "other key");
        Assert.NotEqual(hash, keyed.Hash("abc"));
    }

    [Theory]
    [InlineData(SymmetricEncryptionAlgorhithm.DES)]
    [InlineData(SymmetricEncryptionAlgorhithm.RC2)]
    [InlineData(SymmetricEncryptionAlgorhithm.Rijndael)]
    [InlineData(SymmetricEncryptionAlgorhithm.TripleDES)]
    public void EncryptThenDecrypt_GivesTheTextBack(SymmetricEncryptionAlgorhithm algorhithm) {
        // The text holds non-ASCII characters, so a round trip that loses its text encoding would
        // fail here.
        const string text = "Grüße, 学校 – 4111-1111-1111-1234";
        IBBSymmetricEncryptionProvider encryption = new SymmetricEncryptionProvider();
        encryption.Init(algorhithm, "key");
        string first = encryption.Encrypt(text), second = encryption.Encrypt(text);

        Assert.DoesNotContain("4111", first);
        // Encrypting the same text twice must give different results, so Encrypt cannot depend
        // only on the key and the text.
        Assert.NotEqual(first, second);
        Assert.Equal(text, encryption.Decrypt(first));
        Assert.Equal(text, encryption.Decrypt(second));
    }

    [Fact]
    public void Mask_LeavesTheLastMatchedCharactersUnmasked() {
        IBBMaskHelper mask = new MaskHelper();
        // Only digits match, so the hyphens stay as they are: 16 digits, of which the last 4
        // (1234) stay visible and the other 12 become '*'.
        Assert.Equal("****-****-****-1234", mask.Mask("4111-1111-1111-1234", "*", @"\d", 4));
    }

    [Fact]
    public void Mask_RightToLeftLeavesTheFirst_AndCountsOnlyMatchedCharacters() {
        IBBMaskHelper mask = new MaskHelper();
        // With right-to-left set to true, the first 4 matched characters stay visible and the rest
        // are masked.
        Assert.Equal("4111-####-####-####", mask.Mask("4111-1111-1111-1234", "#", @"\d", 4, true));
        // Even with the pattern [a-z]+, each matched character counts on its own: of a, b, c and d
        // the last 2 (c, d) stay visible.
        Assert.Equal("XX-cd", mask.Mask("ab-cd", "X", "[a-z]+", 2));
        // A count of 5 is larger than the 4 matched characters, so nothing is masked.
        Assert.Equal("ab-cd", mask.Mask("ab-cd", "X", "[a-z]", 5));
        // A count of 0 masks every matched character.
        Assert.Equal("XX-XX", mask.Mask("ab-cd", "X", "[a-z]", 0, true));
    }

    [Fact]
    public void Decrypt_RefusesAnotherKeysOrNonBase64Text() {
        IBBSymmetricEncryptionProvider encryption = new SymmetricEncryptionProvider();
        encryption.Init(SymmetricEncryptionAlgorhithm.Rijndael, "key");
        string cipher = encryption.Encrypt("secret text");
        // Text that is not Base64 fails with FormatException before any decryption is tried.
        Assert.Throws<FormatException>(() => encryption.Decrypt("not base64!"));

        encryption.Init(SymmetricEncryptionAlgorhithm.Rijndael, "other key");
        string decrypted = null;
        // Decrypting with the wrong key may throw or may return other text; either way decrypted
        // is not the original, and it stays null if Decrypt throws.
        try { decrypted = encryption.Decrypt(cipher); } catch (CryptographicException) { }
        Assert.NotEqual("secret text", decrypted);
    }

    [Fact]
    public void CloseDown_LetsTheAlgorithmGo() {
        IBBHashProvider hash = new HashProvider();
        hash.Init(HashAlgorhithm.SHA1);
        hash.CloseDown();
        // ThrowsAny accepts any exception type, since the tests only require that the provider can
        // no longer be used.
        Assert.ThrowsAny<Exception>(() => hash.Hash("abc"));

        IBBKeyedHashProvider keyed = new KeyedHashProvider();
        keyed.Init(KeyedHashAlgorhithm.HMACSHA1, "key");
        keyed.CloseDown();
        Assert.ThrowsAny<Exception>(() => keyed.Hash("abc"));

        IBBSymmetricEncryptionProvider encryption = new SymmetricEncryptionProvider();
        encryption.Init(SymmetricEncryptionAlgorhithm.DES, "key");
        encryption.CloseDown();
        Assert.ThrowsAny<Exception>(() => encryption.Encrypt("abc"));
    }
}
