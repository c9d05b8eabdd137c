using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class EncryptionManager : MonoBehaviour
{
    public static EncryptionManager access;

    private void Awake ()
    {
        access = this;
    }

    // 记录本设备已购买 key：用设备 ID 加密后存入 PlayerPrefs
    public void SetPInfo (string key)
    {
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        using (Aes aes = CreateAes (deviceId))
        using (ICryptoTransform encryptor = aes.CreateEncryptor ())
        {
            byte[] plain = Encoding.UTF8.GetBytes (key + deviceId);
            byte[] cipher = encryptor.TransformFinalBlock (plain, 0, plain.Length);
            PlayerPrefs.SetString (key, Convert.ToBase64String (aes.IV) + ":" + Convert.ToBase64String (cipher));
        }
    }

    // 只有本设备记录过的 key 才返回 true
    public bool GetPInfo (string key)
    {
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        string[] record = PlayerPrefs.GetString (key).Split (':');
        if (record.Length != 2)
            return false;
        try
        {
            using (Aes aes = CreateAes (deviceId))
            {
                aes.IV = Convert.FromBase64String (record[0]);
                byte[] cipher = Convert.FromBase64String (record[1]);
                using (ICryptoTransform decryptor = aes.CreateDecryptor ())
                    return Encoding.UTF8.GetString (decryptor.TransformFinalBlock (cipher, 0, cipher.Length)) == key + deviceId;
            }
        }
        catch (Exception)
        {
            // 记录被改动，或不是本设备的
            return false;
        }
    }

    // 密钥取设备 ID 的 SHA256
    private Aes CreateAes (string deviceId)
    {
        Aes aes = Aes.Create ();
        using (SHA256 sha = SHA256.Create ())
            aes.Key = sha.ComputeHash (Encoding.UTF8.GetBytes (deviceId));
        return aes;
    }
}
