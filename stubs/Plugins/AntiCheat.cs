// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes) and for the
// EncryptedPlayerPrefs script (global namespace) that the game stores its progress with: values are
// kept encoded in memory and in PlayerPrefs, and decoded on read. Written for this project, not the
// plug-ins' code.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// An int kept XOR-ed with a key of its own. The static Encrypt/Decrypt pair is the same XOR with a
    /// caller's key, or with DefaultKey.
    /// </summary>
    public struct ObscuredInt
    {
        public const int DefaultKey = 0x5A17C3;
        static readonly System.Random _keys = new System.Random();

        readonly int _key;
        readonly int _hidden;

        ObscuredInt(int value)
        {
            lock (_keys) _key = _keys.Next(1, int.MaxValue);
            _hidden = value ^ _key;
        }

        public static int Encrypt(int value) { return Encrypt(value, DefaultKey); }
        public static int Encrypt(int value, int key) { return value ^ key; }
        public static int Decrypt(int value) { return Decrypt(value, DefaultKey); }
        public static int Decrypt(int value, int key) { return value ^ key; }

        int Value { get { return _hidden ^ _key; } }
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public override bool Equals(object obj) { return obj is ObscuredInt o && Value == o.Value; }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
    }

    /// <summary>A float's bits XOR-ed with a key, as an int.</summary>
    public struct ObscuredFloat
    {
        public const int DefaultKey = 0x2C9E41;
        public static int Encrypt(float value) { return Encrypt(value, DefaultKey); }
        public static int Encrypt(float value, int key) { return BitConverter.SingleToInt32Bits(value) ^ key; }
        public static float Decrypt(int value) { return Decrypt(value, DefaultKey); }
        public static float Decrypt(int value, int key) { return BitConverter.Int32BitsToSingle(value ^ key); }
    }
}

namespace CodeStage.AntiCheat.Storage
{
    // The game only names this namespace in a using; a namespace needs a type to exist.
    internal static class StoragePlaceholder { }
}

/// <summary>
/// PlayerPrefs with the stored value encoded: each value is kept under StorageKey(key), as Base64 of
/// (type tag + text + 4-byte check) XOR-ed with a SHA-256 key stream derived from the key. A missing
/// value, one of another type, or one whose check fails (edited by hand) reads as the default.
/// </summary>
public static class EncryptedPlayerPrefs
{
    static readonly byte[] Secret = Encoding.UTF8.GetBytes("sweet-knight stand-in prefs");
    const char IntTag = 'i', StringTag = 's';

    /// <summary>The PlayerPrefs key that holds the encoded value of a key.</summary>
    public static string StorageKey(string key)
    {
        var hash = SHA256.HashData(Concat(Secret, Encoding.UTF8.GetBytes("key:" + key)));
        return "epp_" + Convert.ToHexString(hash, 0, 12).ToLowerInvariant();
    }

    public static void SetString(string key, string value) { Store(key, StringTag, value ?? ""); }
    public static string GetString(string key) { return GetString(key, ""); }
    public static string GetString(string key, string defaultValue) { return Load(key, StringTag) ?? defaultValue; }

    public static void SetInt(string key, int value) { Store(key, IntTag, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    public static int GetInt(string key) { return GetInt(key, 0); }
    public static int GetInt(string key, int defaultValue)
    {
        var text = Load(key, IntTag);
        return text != null && int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
    }

    public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(StorageKey(key)); }

    static void Store(string key, char tag, string text)
    {
        var plain = Encoding.UTF8.GetBytes(tag + text);
        var payload = Concat(plain, Check(key, plain));
        PlayerPrefs.SetString(StorageKey(key), Convert.ToBase64String(Xor(key, payload)));
    }

    static string Load(string key, char tag)
    {
        string stored = PlayerPrefs.GetString(StorageKey(key), null);
        if (string.IsNullOrEmpty(stored)) return null;
        byte[] payload;
        try { payload = Xor(key, Convert.FromBase64String(stored)); }
        catch (FormatException) { return null; }
        if (payload.Length < 5) return null;
        var plain = payload.AsSpan(0, payload.Length - 4).ToArray();
        if (!payload.AsSpan(payload.Length - 4).SequenceEqual(Check(key, plain))) return null;
        var text = Encoding.UTF8.GetString(plain);
        return text.Length > 0 && text[0] == tag ? text.Substring(1) : null;
    }

    static byte[] Check(string key, byte[] plain)
    {
        return HMACSHA256.HashData(Secret, Concat(Encoding.UTF8.GetBytes(key + "\0"), plain)).AsSpan(0, 4).ToArray();
    }

    /// <summary>XOR with blocks SHA-256(secret, key, block number): the same call encodes and decodes.</summary>
    static byte[] Xor(string key, byte[] data)
    {
        var result = new byte[data.Length];
        var seed = Concat(Secret, Encoding.UTF8.GetBytes("stream:" + key));
        byte[] block = null;
        for (int i = 0; i < data.Length; i++)
        {
            if (i % 32 == 0) block = SHA256.HashData(Concat(seed, BitConverter.GetBytes(i / 32)));
            result[i] = (byte)(data[i] ^ block[i % 32]);
        }
        return result;
    }

    static byte[] Concat(byte[] a, byte[] b)
    {
        var r = new byte[a.Length + b.Length];
        Buffer.BlockCopy(a, 0, r, 0, a.Length);
        Buffer.BlockCopy(b, 0, r, a.Length, b.Length);
        return r;
    }
}
