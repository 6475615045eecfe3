/*
 * Wraps HMAC-MD5 hashing with a settable key and compares byte arrays. Integrity holds two
 * independent hashers, plus an equality check that returns false for null or different-length
 * arrays before comparing bytes.
 */
using System.Security.Cryptography;

public class Hash{
	private HMACMD5 hmac;
	/// <summary>
	/// Until Key is set, the hasher uses the random key that HMACMD5 creates.
	/// </summary>
	public byte[] Key { set { hmac.Key = value; } }
	public Hash(){
		hmac = new HMACMD5();
	}
	public byte[] calculateHash(byte[] data){
		byte[] hash = hmac.ComputeHash(data);
		return hash;
	}
	public byte[] calculateHash(byte[] data, int length){ // used to calculate the hash of the first length bytes
		byte[] hash = hmac.ComputeHash(data, 0, length);
		return hash;
	}
}

public class Integrity{
	public Hash SessionHash = new Hash();
	public Hash LocalHash = new Hash();
	public bool cmpHash(byte[] a, byte[] b){
		if (a == null || b == null){
			return false;
		}
		if (a.Length != b.Length){
			return false;
		}
		for (int i = 0; i < a.Length; i++){
			if (a[i] != b[i]){
				return false;
			}
		}
		return true;
	}
}
