// Replacement for BlowFishCS's BlowFish (ECB with zero padding to whole 8-byte blocks, handed on to BouncyCastle's BlowfishEngine).
using System;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace BlowFishCS
{
	public class BlowFish
	{
		readonly byte[] key;

		public BlowFish(byte[] key) => this.key = key;

		public byte[] Encrypt_ECB(byte[] pt) => Crypt(pt, true);
		public byte[] Decrypt_ECB(byte[] ct) => Crypt(ct, false);

		byte[] Crypt(byte[] text, bool encrypt)
		{
			var engine = new BlowfishEngine();
			engine.Init(encrypt, new KeyParameter(key));
			byte[] buffer = new byte[(text.Length + 7) / 8 * 8];
			Buffer.BlockCopy(text, 0, buffer, 0, text.Length);
			for (int i = 0; i < buffer.Length; i += 8)
				engine.ProcessBlock(buffer, i, buffer, i);
			return buffer;
		}
	}
}
