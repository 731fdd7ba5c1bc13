using UnityEngine;
using System.Text;
using System;
using System.Security.Cryptography;
using System.IO;

public class SecurityData
{	
	/// <summary>
	/// Made on the first Encrypt call and reused by every later Encrypt and Decrypt, so encoded
	/// bytes are only meaningful within the same run.
	/// </summary>
	private static string keyCode;
	
	
	public SecurityData ()
	{
	}	
	public static string MakeCode() // 임의 문자열 생성
	{
		StringBuilder code = new System.Text.StringBuilder();	
		System.Random padRandom = new System.Random();
		char tempChar;
	
		{
			int i=0;
			for(i=0; i<8; i++)
			{				
				// Floor(52 * [0,1) + 65) gives a code point from 65 to 116 inclusive; eight of
				// them make 16 key bytes once encoded as UTF-16.
				tempChar = Convert.ToChar(Convert.ToInt32(Math.Floor((double)((double) 52 *padRandom.NextDouble() + 65)))); 
				code.Append(tempChar);				
			}
		}		
		return code.ToString();
	}
	
	public static byte[] Encrypt(string inStr,ref int sum)
	{		 
		if(keyCode == null)
		{
			keyCode = MakeCode();
		}
		return Encrypt(inStr, keyCode,ref sum);
	}
	
	private static byte[] Encrypt(string str, string key, ref int sum)
	{						
		byte[] keyByte = ConvertStringToByteArray(key);
		// sum totals the plain bytes before keying, so Decrypt can compare it with the total of
		// the bytes it recovers.
		sum = 0;
		
		byte[] inByte = ConvertStringToByteArray(str);
		
		byte[] outByte = new byte[inByte.Length];
			
		for(int i = 0; i < inByte.Length; i++) {
			byte current = inByte[i];								
			sum +=current;
			// Key bytes repeat every keyByte.Length positions; for example plain byte 51 with key
			// byte 230 gives (51 + 230) % 256 = 25.
			outByte[i] = (byte)((current + keyByte[i%keyByte.Length])%((int)byte.MaxValue + 1));			
		}
		
		return outByte;
	}
	
	public static string Decrypt(byte[] inByte,int sum)
	{				
		return Decrypt(inByte, keyCode , sum);
	}
	
	private static string Decrypt(byte[] inByte, string key, int sum)
	{	
		byte[] keyByte = ConvertStringToByteArray(key);
		int teSum = 0;
	
		byte[] outByte = new byte[inByte.Length];
		
		for(int i = 0; i < inByte.Length; i++) {			
			byte current = inByte[i];
			
			// Adding 256 before subtracting keeps the value non-negative: (25 + 256 - 230) % 256 =
			// 51 restores the earlier example.
			outByte[i] = (byte)((current + ((int)byte.MaxValue + 1) - keyByte[i%keyByte.Length]) % ((int)byte.MaxValue + 1));						
			teSum +=outByte[i];
		}
		// On a mismatch the string "0" is returned, which the numeric wrappers then parse as zero.
		if(sum ==teSum)
		{
			return ConvertByteArrayToString(outByte);
		}
		else
		{
			return "0";	
		}
	}	
	
	
	//내가 키만들어서 3중으로 암호화 하는법
	public static string EncryptData(string str, string key , string iv)
	{  
		// TripleDES accepts only 16- or 24-byte keys and an 8-byte IV, so key and iv must be that
		// many ASCII characters or the setters throw.
		byte [] bKey = System.Text.Encoding.ASCII.GetBytes(key);
		byte [] bIV = System.Text.Encoding.ASCII.GetBytes(iv);
		byte [] bEncryptData = System.Text.Encoding.ASCII.GetBytes(str);
	
		TripleDES des3;
		ICryptoTransform ct = null;
		byte[] DestinationByte = new byte[0];
	
		des3 = TripleDES.Create();
		des3.IV = bIV;
		des3.Key = bKey;
		des3.Mode =  CipherMode.CBC;
		ct = des3.CreateEncryptor();
	
		// TransformFinalBlock pads the input to the 8-byte block size, so str may have any length.
		DestinationByte = ct.TransformFinalBlock(bEncryptData, 0, bEncryptData.Length);
		ct.Dispose();
		des3.Clear();
		return Convert.ToBase64String(DestinationByte);
	}
	
		
	public static string DecryptData(string str , string key , string iv)
	{
		string rtnVal = string.Empty;
		byte[] inputBytes = null;
		MemoryStream memStream = null;
		TripleDESCryptoServiceProvider des3 = null;
		CryptoStream crStream = null;
		ICryptoTransform ct = null;
		StreamReader strmReader = null;
		try
		{
			// Bad Base64, a wrong key or IV size, or bad padding throws, is swallowed by the empty
			// catch and leaves rtnVal as the empty string.
			inputBytes = Convert.FromBase64String(str);
			memStream = new MemoryStream(inputBytes, 0, inputBytes.Length);
			
			// The provider defaults to CBC mode with PKCS7 padding, matching what EncryptData
			// produces.
			des3 = new TripleDESCryptoServiceProvider();
			// Key and IV are ASCII, as EncryptData reads them.
			ct = des3.CreateDecryptor(ConvertStringToByteArrayA(key), ConvertStringToByteArrayA(iv));
	
			crStream = new CryptoStream(memStream, ct, CryptoStreamMode.Read);
			strmReader = new StreamReader(crStream);
	
			// StreamReader decodes as UTF-8, which reads ASCII plaintext back unchanged.
			rtnVal = strmReader.ReadToEnd();
		}
		catch (Exception)
		{
			
		}
		finally
		{		
			// Release runs from the reader down to the source stream; each null check covers a
			// failure partway through the try block.
			if (strmReader != null)
			{
				strmReader.Close();
				strmReader = null;
			}
			if (crStream != null)
			{
				crStream.Clear();
				crStream = null;
			}
			if (ct != null)
			{
				ct.Dispose();
				ct = null;
			}
			if (des3 != null)
			{
				des3.Clear();
				des3 = null;
			}
			if (memStream != null)
			{
				memStream.Close();
				memStream = null;
			}
		}
		
		return rtnVal;
	}
	
	
	private static byte[] ConvertStringToByteArray(string s){ 			
		// UTF-16 little-endian uses two bytes per character, so an eight-character key yields 16
		// key bytes.
		return (new UnicodeEncoding()).GetBytes(s);
	}
	
	private static string ConvertByteArrayToString(byte[] b) 
	{ 
		return new UnicodeEncoding().GetString(b,0,b.Length);
	}
	
	
	// Socket 전송용 변환. Ascii 코드형식. 가급적 평문 보냄시 사용 하십시요.	
	private static byte[] ConvertStringToByteArrayA(string s){ 			
		return (new ASCIIEncoding ()).GetBytes(s);
	}
	
	private static string ConvertByteArrayToStringA(byte[] b) 
	{ 
		return new ASCIIEncoding().GetString(b,0,b.Length);
	}	
	
	
	private static byte[] ConvertStringToByteArrayB(string s){				
		return  Convert.FromBase64String(s);
	}
	
	private static string ConvertByteArrayToStringB(byte[] b) 
	{ 
		return Convert.ToBase64String(b);
	}
	
	
	
	public static string SHAstring(string str)
	{
		
		UTF8Encoding encoding = new UTF8Encoding();
	
		byte[] bytes = encoding.GetBytes(str);
		
		SHA1 sha1 = new SHA1CryptoServiceProvider();
		
		byte[] hash = sha1.ComputeHash(bytes);
		
		// BitConverter gives dash-separated uppercase hex; removing dashes and lowering yields 40
		// lowercase characters for SHA-1's 20 bytes.
		return  BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
	}
}
