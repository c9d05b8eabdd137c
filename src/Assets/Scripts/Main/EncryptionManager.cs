using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// 购买记录：按设备加密保存在 PlayerPrefs 中
public class EncryptionManager : MonoBehaviour
{
    public static EncryptionManager access;

    private void Awake()
    {
        access = this;
    }

    // 记录本设备已购买 key
    public void SetPInfo(string key)
    {
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        if (string.IsNullOrEmpty(deviceId))
        {
            return;
        }
        PlayerPrefs.SetString(key, Encrypt(key + deviceId, deviceId));
    }

    // 只有本设备记录过 key 时才返回 true
    public bool GetPInfo(string key)
    {
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        if (string.IsNullOrEmpty(deviceId) || !PlayerPrefs.HasKey(key))
        {
            return false;
        }
        try
        {
            return Decrypt(PlayerPrefs.GetString(key), deviceId) == key + deviceId;
        }
        catch (Exception)
        {
            // 记录被改坏或不是本设备的
            return false;
        }
    }

    // AES 密钥取设备 ID 的 SHA256，结果为 base64(IV + 密文)
    private static byte[] DeviceKey(string deviceId)
    {
        using (SHA256 sha = SHA256.Create())
        {
            return sha.ComputeHash(Encoding.UTF8.GetBytes(deviceId));
        }
    }

    private static string Encrypt(string text, string deviceId)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = DeviceKey(deviceId);
            aes.GenerateIV();
            byte[] plain = Encoding.UTF8.GetBytes(text);
            byte[] cipher;
            using (ICryptoTransform enc = aes.CreateEncryptor())
            {
                cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
            }
            byte[] all = new byte[aes.IV.Length + cipher.Length];
            Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
            Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
            return Convert.ToBase64String(all);
        }
    }

    private static string Decrypt(string base64, string deviceId)
    {
        byte[] all = Convert.FromBase64String(base64);
        using (Aes aes = Aes.Create())
        {
            aes.Key = DeviceKey(deviceId);
            byte[] iv = new byte[aes.BlockSize / 8];
            Buffer.BlockCopy(all, 0, iv, 0, iv.Length);
            aes.IV = iv;
            using (ICryptoTransform dec = aes.CreateDecryptor())
            {
                byte[] plain = dec.TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
