/*
 * Builds the request security token and provides the app's cryptographic helpers. SecurityManager
 * joins a device ID, app version, timestamp second and one of four fixed client strings, in an
 * order chosen by the quarter of the minute. Cryptography derives AES keys with its PBKDF2
 * HMAC-SHA1 class, encrypts text with AES-CBC or RSA-OAEP, and offers base64 and SHA-256 helpers.
 * Keys, salts and tokens given to the AES, RSA and validation methods arrive masked and are
 * unmasked with GetActualKey first.
 */
using BraraTor.Data.DO;
using System;
using System.IO;
using System.Linq;
using System.Text;
using XLabs.Serialization;

namespace BraraTor.Security
{
    public class SecurityManager
    {
        /// <summary>
        /// Four fixed strings; GenerateSecurityToken mixes one of them into the token, chosen by
        /// the quarter-minute bucket.
        /// </summary>
        private static String ClientID = "CLIENT_ID_PLACEHOLDER";
        private static String ClientID1 = "CLIENT_ID1_PLACEHOLDER";
        private static String ClientID2 = "CLIENT_ID2_PLACEHOLDER";
        private static String ClientID3 = "CLIENT_ID3_PLACEHOLDER";
        public static String SecurityHeaderName
        {
            get { return "ZCXAQAS"; }
        }

        /// <summary>
        /// Arguments are cast, not converted: A and C must be strings or null, and B must be a
        /// boxed DateTime, or an InvalidCastException is thrown; a null B throws
        /// NullReferenceException. A null string adds nothing to the concatenation.
        /// </summary>
        public static String GenerateSecurityToken(Object A, Object B, Object C)
        {
            SecurityToken sTokenTest = new SecurityToken();
            sTokenTest.DeviceID = (String)A;
            sTokenTest.TimeStamp = (DateTime)B;
            sTokenTest.AppVersion = (String)C;
            String returnValue = "";

            // Example: DeviceID "D1", AppVersion "2.0" and second 20 fall in the 15–29 bucket,
            // giving "2.0" + "20" + ClientID3 + "20" + "D1". Seconds are written without padding,
            // so second 5 adds "5", not "05".
            if (sTokenTest.TimeStamp.Second >= 0 && sTokenTest.TimeStamp.Second < 15)
            {
                returnValue = sTokenTest.DeviceID + sTokenTest.AppVersion + sTokenTest.TimeStamp.Second.ToString() + ClientID1;
            }
            else if (sTokenTest.TimeStamp.Second >= 15 && sTokenTest.TimeStamp.Second < 30)
            {
                returnValue = sTokenTest.AppVersion + sTokenTest.TimeStamp.Second.ToString() + ClientID3 + sTokenTest.TimeStamp.Second.ToString() + sTokenTest.DeviceID;
            }
            else if (sTokenTest.TimeStamp.Second >= 30 && sTokenTest.TimeStamp.Second < 45)
            {
                returnValue = sTokenTest.TimeStamp.Second.ToString() + sTokenTest.AppVersion + ClientID2 + sTokenTest.DeviceID;
            }
            else
            {
                returnValue = ClientID + sTokenTest.DeviceID + sTokenTest.AppVersion + sTokenTest.TimeStamp.Second.ToString();
            }
            return returnValue;
        }

        public static void ValidateSecurityToken(String token)
        {
            SystemXmlSerializer serializer = new SystemXmlSerializer();
            SecurityToken sTokenTest = new SecurityToken();
            String actualToken = Cryptography.GetActualKey(token);
            SecurityToken request = serializer.Deserialize<SecurityToken>(actualToken);
        }


    }


    public static partial class Cryptography
    {
        /// <summary>
        /// Implements PBKDF2 with HMAC-SHA1 as the pseudorandom function. The single hMac field
        /// holds mutable MAC state, so one instance must not run derivations on several threads at
        /// once.
        /// </summary>
        internal class PBKDF2
        {
            private readonly Org.BouncyCastle.Crypto.IMac hMac = new Org.BouncyCastle.Crypto.Macs.HMac(new Org.BouncyCastle.Crypto.Digests.Sha1Digest());

            /// <summary>
            /// Computes one output block. U1 = HMAC(P, S || iBuf) is copied into outBytes at
            /// outOff, then each further U is the HMAC of the previous U and is XORed into the same
            /// slice, c iterations in all. c must be at least 1; with c = 1, only U1 is written.
            /// </summary>
            private void F(byte[] P, byte[] S, int c, byte[] iBuf, byte[] outBytes, int outOff)
            {
                var tempMac = new byte[hMac.GetMacSize()];

                var param = new Org.BouncyCastle.Crypto.Parameters.KeyParameter(P);
                hMac.Init(param);

                if (null != S)
                {
                    hMac.BlockUpdate(S, 0, S.Length);
                }
                hMac.BlockUpdate(iBuf, 0, iBuf.Length);
                hMac.DoFinal(tempMac, 0);
                Array.Copy(tempMac, 0, outBytes, outOff, tempMac.Length);
                for (int count = 1; count != c; count++)
                {
                    hMac.Init(param);
                    hMac.BlockUpdate(tempMac, 0, tempMac.Length);
                    hMac.DoFinal(tempMac, 0);

                    for (int j = 0; j != tempMac.Length; j++)
                    {
                        outBytes[outOff + j] ^= tempMac[j];
                    }
                }
            }

            /// <summary>
            /// Writes i as four big-endian bytes, as PBKDF2 requires for the block index; for
            /// example, i = 2 gives 00 00 00 02.
            /// </summary>
            private void IntToOctet(byte[] Buffer, int i)
            {
                Buffer[0] = (byte)(i >> 24);
                Buffer[1] = (byte)(i >> 16);
                Buffer[2] = (byte)(i >> 8);
                Buffer[3] = (byte)i;
            }


            public byte[] GenerateDerivedKey(int dkLen, string mPassword, byte[] mSalt, int mIterationCount)
            {
                return GenerateDerivedKey(dkLen, System.Text.Encoding.UTF8.GetBytes(mPassword), mSalt, mIterationCount);
            }

            public byte[] GenerateDerivedKey(int dkLen, byte[] mPassword, byte[] mSalt, int mIterationCount)
            {
                int hLen = hMac.GetMacSize();

                // Ceiling division gives the number of blocks. Example: dkLen 32 with SHA-1's
                // 20-byte MAC gives (32 + 19) / 20 = 2 blocks, or 40 bytes, of which the first 32
                // are returned.
                int l = (dkLen + hLen - 1) / hLen;
                var IntBuffer = new byte[4];
                var outBytes = new byte[l * hLen];
                for (int i = 1; i <= l; i++)
                {
                    //
                    // Write the block index into the buffer.
                    // 
                    IntToOctet(IntBuffer, i);
                    F(/* Key */ mPassword, /* Salt */ mSalt, /* Iteration count */ mIterationCount, IntBuffer, outBytes, (i - 1) * hLen);
                }

                var rslt = new byte[dkLen];
                System.Buffer.BlockCopy(outBytes, 0, rslt, 0, dkLen);
                return rslt;
            }
        }

        /// <summary>
        /// The defaults give a 32-byte key, so the AES engine runs as AES-256, and 1000 iterations;
        /// the same password, salt and iteration count always reproduce the same key.
        /// </summary>
        public static byte[] CreateDerivedKeyAES(string password, byte[] salt, int keyLengthInBytes = 32, int iterations = 1000)
        {
            var pbkdf2 = new PBKDF2();
            return pbkdf2.GenerateDerivedKey(keyLengthInBytes, password, salt, iterations);
        }

        /// <summary>
        /// The salt arrives as masked base64 and is unmasked and decoded before key derivation, so
        /// DecryptAES needs the same masked salt and password to rebuild the key. The default
        /// padding of PaddedBufferedBlockCipher rounds output up to whole 16-byte blocks: 5 input
        /// bytes give 16 cipher bytes and 24 base64 characters, and 16 input bytes give 32.
        /// </summary>
        public static string EncryptAES(string inputData, string password, string salt)
        {
            //STEP: 1 - Remove secret code from salt key
            salt = GetActualKey(salt);

            //STEP: 2 - Convert the base 64 encoded salt prefix
            var saltWithPrefix = Convert.FromBase64String(salt);

            //STEP: 3 - Generate password using PBKDF2 with salt and password
            var derivedKey = CreateDerivedKeyAES(password, saltWithPrefix);

            //STEP: 4 - Convert input data to bytes
            var inputDataByteArray = System.Text.Encoding.UTF8.GetBytes(inputData);

            //STEP: 5 - Padded AES cipher in CBC mode
            var cipher = new Org.BouncyCastle.Crypto.Paddings.PaddedBufferedBlockCipher(
                new Org.BouncyCastle.Crypto.Modes.CbcBlockCipher(new Org.BouncyCastle.Crypto.Engines.AesEngine()));

            //STEP: 6 - Wrap the derived key as a key parameter
            var keyParam = new Org.BouncyCastle.Crypto.Parameters.KeyParameter(derivedKey);


            //STEP: 7 - cipher initialization 
            cipher.Init(true, keyParam);


            //STEP: 8 - Cipher data using the cipher type configured in algorithm engine
            var outBytes = cipher.DoFinal(inputDataByteArray);

            //STEP: 10 - Returning cipher data as base 64 encoded string
            return Convert.ToBase64String(outBytes);
        }

        /// <summary>
        /// Mirrors EncryptAES with the cipher initialised for decryption, and a null cipherData is
        /// treated as an empty string. Bad base64 throws FormatException. A wrong password or salt
        /// usually fails the padding check with InvalidCipherTextException, though by chance the
        /// padding can pass and garbled text is returned.
        /// </summary>
        public static string DecryptAES(string cipherData, string password, string salt)
        {
            //STEP: 1 - Remove secret code from salt key
            salt = GetActualKey(salt);

            //STEP: 2 - Convert the base 64 encoded salt prefix
            var saltWithPrefix = Convert.FromBase64String(salt);
            //STEP: 3 - Generate password using PBKDF2 with salt and password
            var derivedKey = CreateDerivedKeyAES(password, saltWithPrefix);

            //STEP: 4 - Convert ciphered data to bytes
            var cipherDataBytes = Convert.FromBase64String(cipherData ?? "");

            //STEP: 5 - Padded AES cipher in CBC mode
            var cipher = new Org.BouncyCastle.Crypto.Paddings.PaddedBufferedBlockCipher(
                new Org.BouncyCastle.Crypto.Modes.CbcBlockCipher(new Org.BouncyCastle.Crypto.Engines.AesEngine()));


            //STEP: 6 - Wrap the derived key as a key parameter
            var keyParam = new Org.BouncyCastle.Crypto.Parameters.KeyParameter(derivedKey);

            //STEP: 7 - cipher initialization
            cipher.Init(false, keyParam);

            //STEP: 8 - Decipher the data using the cipher configured in the algorithm engine
            byte[] outBytes = cipher.DoFinal(cipherDataBytes);

            //STEP: 9 - Returning decipher data
            return System.Text.Encoding.UTF8.GetString(outBytes, 0, outBytes.Length);
        }






        /// <summary>
        /// Null data is encrypted as zero bytes, and the key is a masked base64
        /// SubjectPublicKeyInfo as PublicKeyFactory expects. ProcessBlock takes one block, so with
        /// OAEP over SHA-1 the UTF-8 text may be at most the modulus size minus 42 bytes, for
        /// example 214 bytes with a 2048-bit key; longer input throws.
        /// </summary>
        public static string EncryptRSA(string data, string key)
        {
            var dataBytes = data != null ? System.Text.Encoding.UTF8.GetBytes(data) : new byte[] { };

            var encryptEngine = new Org.BouncyCastle.Crypto.Encodings.OaepEncoding(new Org.BouncyCastle.Crypto.Engines.RsaEngine(), new Org.BouncyCastle.Crypto.Digests.Sha1Digest());

            key = GetActualKey(key);

            var keyParameter = Org.BouncyCastle.Security.PublicKeyFactory.CreateKey(Convert.FromBase64String(key));
            encryptEngine.Init(true, keyParameter);

            //Cipher data using encryptEngine we configured some steps before to cipher the data
            string result =
                Convert.ToBase64String(encryptEngine.ProcessBlock(dataBytes, 0, dataBytes.Length));
            return result;
        }


        /// <summary>
        /// The key is masked PEM text. After unmasking, the DER content of the first PEM object is
        /// decoded by DecodePrivateKey, and it must be the private half of the key that EncryptRSA
        /// used.
        /// </summary>
        public static string DecryptRSA(string base64Data, string key)
        {
            var dataBytes = Convert.FromBase64String(base64Data);

            var encryptEngine = new Org.BouncyCastle.Crypto.Encodings.OaepEncoding(new Org.BouncyCastle.Crypto.Engines.RsaEngine(), new Org.BouncyCastle.Crypto.Digests.Sha1Digest());

            key = GetActualKey(key);
            using (var txtreader = new StringReader(key))
            {
                var keyParameter = (Org.BouncyCastle.Crypto.AsymmetricKeyParameter)DecodePrivateKey(new MemoryStream(new Org.BouncyCastle.OpenSsl.PemReader(txtreader).ReadPemObject().Content));
                encryptEngine.Init(false, keyParameter);
            }
            byte[] outBytes = encryptEngine.ProcessBlock(dataBytes, 0, dataBytes.Length);

            return System.Text.Encoding.UTF8.GetString(outBytes, 0, outBytes.Length);
        }



        /// <summary>
        /// Reads the DER body of a PEM private key, in PKCS#1 ("RSA PRIVATE KEY") or PKCS#8 form.
        /// </summary>
        private static Org.BouncyCastle.Crypto.AsymmetricKeyParameter DecodePrivateKey(Stream stream)
        {
            var sequence = Org.BouncyCastle.Asn1.Asn1Sequence.GetInstance(Org.BouncyCastle.Asn1.Asn1Object.FromStream(stream));
            // A PKCS#1 RSAPrivateKey sequence has nine elements (version, modulus, two exponents,
            // two primes, two prime exponents and the coefficient), while a PKCS#8 PrivateKeyInfo
            // has three or four, so the count tells the forms apart.
            if (sequence.Count == 9)
            {
                var rsa = Org.BouncyCastle.Asn1.Pkcs.RsaPrivateKeyStructure.GetInstance(sequence);
                return new Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters(rsa.Modulus, rsa.PublicExponent, rsa.PrivateExponent, rsa.Prime1, rsa.Prime2, rsa.Exponent1, rsa.Exponent2, rsa.Coefficient);
            }
            return Org.BouncyCastle.Security.PrivateKeyFactory.CreateKey(Org.BouncyCastle.Asn1.Pkcs.PrivateKeyInfo.GetInstance(sequence));
        }

        /// <summary>
        /// XORs each UTF-16 character with the code character at the same position modulo the
        /// code's length. The output therefore has the input's length, and applying the method
        /// twice returns the original text, so one call both masks and unmasks. A null input throws
        /// NullReferenceException.
        /// </summary>
        public static string GetActualKey(string input)
        {
            var result = new StringBuilder();
            const string secretCode = "SECRET_CODE_PLACEHOLDER";

            for (int i = 0; i < input.Length; i++)
            {
                result.Append((char)(input[i] ^ secretCode[i % secretCode.Length]));
            }

            return result.ToString();
        }


        public static string Base64Encode(string plainText)
        {
            if (!string.IsNullOrEmpty(plainText))
            {
                byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
                return System.Convert.ToBase64String(plainTextBytes);
            }

            else return "";
            
        }

        /// <summary>
        /// Null or empty input gives an empty string. Anything else must be valid base64, or
        /// Convert throws FormatException; the decoded bytes are read as UTF-8.
        /// </summary>
        public static string Base64Decode(string base64EncodedData)
        {
            if(!string.IsNullOrEmpty(base64EncodedData))
            { 

                var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
                return System.Text.Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
            }
            else return "";

        }

        /// <summary>
        /// Hashes the UTF-16 little-endian bytes from Encoding.Unicode, not UTF-8, so the digest
        /// differs from one over the UTF-8 bytes of the same text. The 32-byte SHA-256 result
        /// always encodes to 44 base64 characters.
        /// </summary>
        public static string GenerateHash(string input)
        {
            var sha2 = new Org.BouncyCastle.Crypto.Digests.Sha256Digest();
            var hashedBytes = new byte[sha2.GetDigestSize()];
            var rawBytes = System.Text.Encoding.Unicode.GetBytes(input);

            sha2.BlockUpdate(rawBytes, 0, rawBytes.Length);
            sha2.DoFinal(hashedBytes, 0);

            var result = Convert.ToBase64String(hashedBytes);

            return result;
        }






    }
}
