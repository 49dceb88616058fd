/*
 * Keeps two player values in PlayerPrefs, under the keys "CountStars" and "ClosedButtons", and
 * turns map text into Base64 AES ciphertext and back. Both directions use the same 32-byte key,
 * derived once by PBKDF2 with SHA-1 over 1000 rounds, and the same fixed 16-byte IV in CBC mode.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace DollWar_Second
{
    /// <summary>
    /// Keeps the player's data in PlayerPrefs and encrypts the lines of the maps
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        static readonly byte[] key = Rfc2898DeriveBytes.Pbkdf2("P@@Sw0rd", Encoding.ASCII.GetBytes("S@LT&KEY"), 1000, HashAlgorithmName.SHA1, 32);
        static readonly byte[] iv = Encoding.ASCII.GetBytes("@1B2c3D4e5F6g7H8");

        public int CountStars
        {
            get { return PlayerPrefs.GetInt("CountStars", 0); }
            set { PlayerPrefs.SetInt("CountStars", value); }
        }

        // one char per editor's closed button: 'O' bought, 'C' closed
        public string ClosedButtons
        {
            // The default is built before the lookup, so every read needs an EditorManager in the
            // scene; with three closed buttons, a new store reads "CCC".
            get { return PlayerPrefs.GetString("ClosedButtons", new string('C', FindObjectOfType<EditorManager>().closedButtons.Length)); }
            set { PlayerPrefs.SetString("ClosedButtons", value); }
        }

        public string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                // Zero padding fills the UTF-8 bytes up to a multiple of 16, so a 20-byte text
                // becomes 32 bytes and 44 Base64 characters.
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv, PaddingMode.Zeros));
            }
        }

        public string Decrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                // TrimEnd strips the zero bytes that padding added, since zero padding stores no
                // length.
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv, PaddingMode.Zeros)).TrimEnd('\0');
            }
        }
    }
}
