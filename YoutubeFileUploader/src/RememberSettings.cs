/*
 * Stores a username, password and auto-login flag as XML in a YoutubeUploader folder under local
 * application data and reads them back. Save writes the current instance as it stands, while Load
 * treats the stored Password as Encryption output, so the round trip works only if Password held
 * that output when Save ran. Load copies the username and flag into this instance, decrypts the
 * password into DecriptPassword, and returns the deserialized object with its Password replaced by
 * the plain text. Both directions rebuild the same TripleDES transform from one fixed string via
 * CreateDES.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using RalneVo;
namespace YoutubeFileUploader
{
    public class RememberSettings
    {
       
       
     #region Variables
        string m_strUsername;
        string m_strPassword;
        /// <summary>
        /// Plain-text password produced by Load.
        /// </summary>
        string strDecriptPassword;
        bool m_bAutoLoginStatus;
        /// <summary>
        /// Key source for both Encryption and Decryption. Changing it makes previously saved
        /// passwords fail to decrypt, so Load then yields null passwords.
        /// </summary>
        private const string ID_ENCRYPTION_KEY = "EMS";
        #endregion
        #region public Properties
        public string Username
        {
            get
            {
                return m_strUsername;
            }
            set
            {
                 m_strUsername=value;
            }

        }

        public string Password
        {
            get
            {
                return m_strPassword;
            }
            set
            {
                m_strPassword = value;
            }
        }

        public bool AutologinStatus
        {
            get
            {
                return m_bAutoLoginStatus;
            }
            set
            {
                m_bAutoLoginStatus = value;
            }
        }

        // Kept out of the file, so that a Save after Load writes no plain password.
        [XmlIgnore]
        public string DecriptPassword
        {
            get
            {
              return  strDecriptPassword;
            }
            set
            {
                strDecriptPassword = value;
            }
        }
        public RememberSettings()
        {
            m_strUsername = string.Empty;
            m_strPassword = string.Empty;
            m_bAutoLoginStatus = false;
            strDecriptPassword=string.Empty;
            
        }
        #endregion

        #region Functions
        /// <summary>
        /// Overwrites any existing settings file because of FileMode.Create. Any exception gives
        /// false instead of propagating, and the finally block closes the stream on both paths.
        /// </summary>
        public bool Save()
        {
            string strPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
             string strConfigurationPath= Path.Combine(strPath, "YoutubeUploader");
             // CreateDirectory does nothing when the folder already exists, so repeated calls are
             // harmless.
             Directory.CreateDirectory(strConfigurationPath);

             FileStream objFileStream = null;
             XmlSerializer objSerializer = null;
            try
            {
                objFileStream = new FileStream(strConfigurationPath+"//ApplicationSettings.xml", FileMode.Create);
               objSerializer = new XmlSerializer(typeof(RememberSettings));
                // Every public read/write property except DecriptPassword is written, and Password
                // is written exactly as currently held.
                objSerializer.Serialize(objFileStream, this);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (objFileStream != null)
                {
                    objFileStream.Close();
                }
            }
            
        }



      /// <summary>
      /// A missing file makes FileMode.Open throw, which is caught. A null result therefore means
      /// the file is absent or unreadable, and in that case this instance is left unchanged.
      /// </summary>
      public   RememberSettings Load()
        {
            string strPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
             string strConfigurationPath= Path.Combine(strPath, "YoutubeUploader");
             Directory.CreateDirectory(strConfigurationPath);
            try
            {
              
                XmlSerializer objSerializer = new XmlSerializer(typeof(RememberSettings));
                using (FileStream objFileStream = new FileStream(strConfigurationPath + "//ApplicationSettings.xml", FileMode.Open))
                {
                RememberSettings Obj;

                //Load the settings from the saved file
                Obj = (RememberSettings)objSerializer.Deserialize(objFileStream);
                Username = Obj.Username;
                // Decryption returns null on bad input, so an unreadable stored password leaves
                // both DecriptPassword and the returned Password null.
                strDecriptPassword = Decryption(Obj.Password);
                // Only the returned object gets the plain text. This instance's Password is not
                // touched by Load.
                Obj.Password = strDecriptPassword;
                AutologinStatus = Obj.AutologinStatus;
                return Obj;
                }
            }
            catch (Exception ex)
            {
                return null;
            }

        }
      #endregion
      #region Encryption
        /// <summary>
        /// Turns the text into UTF-16 bytes, encrypts them and returns Base64. For example, a
        /// 3-character string is 6 bytes, padded to one 8-byte block, which gives 12 Base64
        /// characters. Null input throws inside and yields null.
        /// </summary>
        public string Encryption(string PlainText)
      {
          try
          {
              byte[] plainBytes = Encoding.Unicode.GetBytes(PlainText);
              byte[] encryBytes = CreateDES(ID_ENCRYPTION_KEY).CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
              return Convert.ToBase64String(encryBytes);
          }
          catch (Exception)
          {
              return null;
          }
      }
      #endregion
      #region Decryption
        /// <summary>
        /// Reverses Encryption through Base64 decoding, decryption and then UTF-16 decoding. It
        /// returns null when any step throws, such as for text that is not Base64.
        /// </summary>
        public string Decryption(string CypherText)
      {
          try
          {
              byte[] cipherBytes = Convert.FromBase64String(CypherText);
              byte[] decryBytes = CreateDES(ID_ENCRYPTION_KEY).CreateDecryptor().TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
              return Encoding.Unicode.GetString(decryBytes);
          }
          catch (Exception ex)
          {
              return null;
          }
      }

      /// <summary>
      /// A new provider is built on each call. The key is the 16-byte MD5 hash of the string's
      /// UTF-16 bytes, and the IV is an 8-byte zeroed array, since BlockSize is 64 bits. Fixing
      /// both values lets Decryption recreate the transform that Encryption used.
      /// </summary>
      private static TripleDES CreateDES(string strKey)
      {
          MD5 md5 = new MD5CryptoServiceProvider();
          TripleDES des = new TripleDESCryptoServiceProvider();
          des.Key = md5.ComputeHash(Encoding.Unicode.GetBytes(strKey));
          des.IV = new byte[des.BlockSize / 8];
          return des;
      }

        #endregion
    }
}
