/*
 * Example: creates each Eltelix.DataSecurity class through its COM interface and prints what it
 * gives for the text, key and length taken from the command line.
 * Usage: DataSecurity.exe <text> <key> [random length] [mask expression]
 */
using System;
using Eltelix.DataSecurity;

/// <summary>
/// Walks every provider through its COM interface with one text and key, each algorithm between its
/// own Init and CloseDown.
/// </summary>
static class Program {
    static void Main(string[] args) {
        // Fewer than two arguments throw IndexOutOfRangeException, and a non-numeric length makes
        // int.Parse throw FormatException.
        string text = args[0], key = args[1];
        int length = args.Length > 2 ? int.Parse(args[2]) : 16;
        // The default "." matches any character except a newline, so the text 4111111111111111
        // prints as twelve asterisks and then 1111.
        string maskExpression = args.Length > 3 ? args[3] : ".";

        IBBRandomnessProvider random = new RandomnessProvider();
        Console.WriteLine("Random string ({0} bytes): {1}", length, random.GenerateString(length));

        IBBHashProvider hash = new HashProvider();
        // Init must come first because it creates the algorithm that Hash reads; CloseDown clears
        // it before the next value's Init.
        foreach (HashAlgorhithm algorhithm in Enum.GetValues(typeof(HashAlgorhithm))) {
            hash.Init(algorhithm);
            Console.WriteLine("Hash {0}: {1}", algorhithm, hash.Hash(text));
            hash.CloseDown();
        }

        IBBKeyedHashProvider keyedHash = new KeyedHashProvider();
        foreach (KeyedHashAlgorhithm algorhithm in Enum.GetValues(typeof(KeyedHashAlgorhithm))) {
            keyedHash.Init(algorhithm, key);
            Console.WriteLine("Keyed hash {0}: {1}", algorhithm, keyedHash.Hash(text));
            keyedHash.CloseDown();
        }

        IBBSymmetricEncryptionProvider encryption = new SymmetricEncryptionProvider();
        foreach (SymmetricEncryptionAlgorhithm algorhithm in Enum.GetValues(typeof(SymmetricEncryptionAlgorhithm))) {
            encryption.Init(algorhithm, key);
            // Both calls share one Init, so the same key and the IV stored ahead of the cipher
            // text give back the text.
            string cipher = encryption.Encrypt(text);
            Console.WriteLine("Encrypt {0}: {1} -> decrypts to: {2}", algorhithm, cipher, encryption.Decrypt(cipher));
            encryption.CloseDown();
        }

        IBBMaskHelper mask = new MaskHelper();
        Console.WriteLine("Mask (last 4 left): {0}", mask.Mask(text, "*", maskExpression, 4));
        Console.WriteLine("Mask right to left (first 4 left): {0}", mask.Mask(text, "*", maskExpression, 4, true));
    }
}
