/*
 * Provides password-based encryption helpers and two framed record formats built on them. Encrypt
 * derives a 32-byte key with PBKDF2 from a random 32-byte salt. It then encrypts with Rijndael in
 * CBC mode, using a 256-bit block and a random 32-byte IV, and prepends the salt and IV; Decrypt
 * splits them back off. Block_encrypt2 wraps one such ciphertext in a record of marker, big-endian
 * length and Adler-32 of the plaintext. Stream_decrypt scans a byte stream for those records,
 * decrypting each and passing other bytes through unchanged. Block_encrypt and Block_decrypt use a
 * second marker, with an RC4 keystream keyed by an MD5-derived key XORed with a random salt.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Linq;
using Newtonsoft.Json;
using util;
using System.Collections.Generic;

namespace lorlerio {
	/// <summary>
	/// The class is static so that Write, Read_Int32BE, Read_UInt32BE and IndexOf can be extension
	/// methods on MemoryStream and byte arrays.
	/// </summary>
	static class str_cipher {
	
		// This constant is used to determine the keysize of the encryption algorithm in bits.
		// We divide this by 8 within the code below to get the equivalent number of bytes.
		const int Keysize = 256;

		// This constant determines the number of iterations for the password bytes generation function.
		const int DerivationIterations = 1000;

		/// <summary>
		/// Returns salt (32 bytes), then IV (32 bytes), then ciphertext. PKCS7 pads to whole
		/// 32-byte blocks, so a 10-byte input gives 32 bytes of ciphertext and 96 bytes in all, and
		/// an empty input still gives one full pad block. A fresh salt and IV on each call means
		/// the same data and passphrase give different output every time.
		/// </summary>
		public static byte[] Encrypt(byte[] data, string passPhrase) {
			// gen_random_entropy takes a size in bits, so Keysize 256 yields 32 bytes.
			var saltStringBytes = gen_random_entropy(Keysize);
			// Salt used for PBKDF2, our initial
			// password isn't strong enough.
			var ivStringBytes = gen_random_entropy(Keysize);

			// Generate our key from the password provided and the
			// salt. DerivationIterations is a deliberately
			// large number to increase the amount of time it takes
			// for an attacker to brute force the password. Reducing
			// this number will increase the speed of encryption /
			// decryption for large files, but will also reduce the time
			// it takes for an attacker to brute force this password.
			var key = new Rfc2898DeriveBytes(passPhrase,
				saltStringBytes,
				DerivationIterations).GetBytes(Keysize / 8);

			// Initialise our Rijndael encryptor with our key, our
			// IV, and the other settings we defined earlier.
			using (var symmetricKey = new RijndaelManaged()) {
				// The block size is 256 bits, so the IV must be 32 bytes, matching the IV
				// generated above; Decrypt must use the same setting to read this output.
				symmetricKey.BlockSize = Keysize;
				symmetricKey.Mode = CipherMode.CBC;
				symmetricKey.Padding = PaddingMode.PKCS7;

				using (var encryptor = symmetricKey.CreateEncryptor(
					key,
					ivStringBytes)) {

					// We create a memory stream to hold
					// the bytes coming out of the encryptor.
					using (var memoryStream = new MemoryStream()) {
						using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write)) {
							cryptoStream.Write(data, 0, data.Length);
							// FlushFinalBlock writes the padded last block into memoryStream;
							// reading memoryStream before this would miss that block.
							cryptoStream.FlushFinalBlock();

							// The layout is salt, then IV, then ciphertext, which is the layout
							// Decrypt slices by fixed 32-byte offsets.
							var final_data = saltStringBytes.Concat(ivStringBytes).ToArray().Concat(memoryStream.ToArray()).ToArray();

							memoryStream.Close();
							cryptoStream.Close();

							return final_data;
						}
					}
				}
			}
		}

		// Encrypt a string. Returns a
		// base 64 string of the result.
		public static string Encrypt(string plainText, string passPhrase) {
			// Get the bytes of the string
			var bytesToBeEncrypted = Encoding.UTF8.GetBytes(plainText);

			// The result is the base 64 text of the salt, IV and ciphertext layout produced by the
			// byte overload.
			return Convert.ToBase64String(Encrypt(bytesToBeEncrypted, passPhrase));
		}

		// Decrypt a byte array.
		// Returns the plain bytes and the count of valid bytes.
		public static (byte[], int) Decrypt(byte[] cipherText, string passPhrase) {

			// Get the complete stream of bytes that represent:
			// [32 bytes of Salt] + [32 bytes of IV] + [n bytes of CipherText]
			// Get the saltbytes by extracting the first 32 bytes from the supplied cipherText bytes.
			var saltStringBytes = cipherText.Take(Keysize / 8).ToArray();
			// Get the IV bytes by extracting the next 32 bytes from the supplied cipherText bytes.
			var ivStringBytes = cipherText.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
			// Get the actual cipher text bytes by removing the first 64 bytes from the cipherText string.
			var cipherTextBytes = cipherText.Skip((Keysize / 8) * 2).Take(cipherText.Length - ((Keysize / 8) * 2)).ToArray();

			// The key is re-derived from the stored salt with the same iteration count and length.
			// A different passphrase gives a different key, which usually makes the PKCS7 padding
			// check throw; Stream_decrypt relies on that exception to try another password.
			var key = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations).GetBytes(Keysize / 8);

			using (var symmetricKey = new RijndaelManaged()) {
				symmetricKey.BlockSize = Keysize;
				symmetricKey.Mode = CipherMode.CBC;
				symmetricKey.Padding = PaddingMode.PKCS7;

				using (var decryptor = symmetricKey.CreateDecryptor(key, ivStringBytes)) {

					using (var memoryStream = new MemoryStream(cipherTextBytes)) {
						using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read)) {

							// The plaintext is never longer than the ciphertext, so this buffer is
							// large enough; the returned count excludes padding. For example, a
							// 96-byte input leaves 32 cipher bytes, a 32-byte buffer and a count
							// of 10 for a 10-byte plaintext.
							var plainTextBytes = new byte[cipherTextBytes.Length];
							var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
							memoryStream.Close();
							cryptoStream.Close();

							return (plainTextBytes, decryptedByteCount);
						}
					}
				}
			}
		}

		// Decrypt a base 64 string.
		public static string Decrypt(string cipherText, string passPhrase) {

			(var plaintText, var plaintTextByteCount) = Decrypt(Convert.FromBase64String(cipherText), passPhrase);

			// Only the first plaintext-count bytes are decoded, so the unused zero tail of the
			// buffer is dropped.
			return Encoding.UTF8.GetString(plaintText, 0, plaintTextByteCount);
		}

		/// <summary>
		/// len is in bits; the array holds len / 8 bytes filled by the system cryptographic random
		/// generator.
		/// </summary>
		private static byte[] gen_random_entropy(int len) {
			byte[] random = new byte[len / 8];
			new RNGCryptoServiceProvider().GetBytes(random);
			return random;
		}

		// --------------------
		// Block cipher

		private static readonly uint MOD_ADLER = 65521;
		/// <summary>
		/// This is the longest run of bytes summed before reducing modulo MOD_ADLER; 5552 is the
		/// usual Adler-32 bound that keeps s2 within 32 bits.
		/// </summary>
		private static readonly int NMAX = 5552;

		/// <summary>
		/// The four-byte marker that starts each Block_encrypt2 record, in the byte order
		/// BitConverter produces on this machine.
		/// </summary>
		private static readonly byte[] CIPHER_MAGIC2 = BitConverter.GetBytes((uint)0xb181cc24);
		/// <summary>
		/// The fallback password bytes for Block_encrypt and Block_decrypt when none is given: the
		/// constant's 8 bytes, reversed from BitConverter's order.
		/// </summary>
		private static readonly byte[] DEF_PASSWORD = BitConverter.GetBytes((ulong)0xe45cd26c5003bb8c).Reverse().ToArray();

		/// <summary>
		/// Builds key_len plus iv_len bytes by chained hashing. Each round hashes the previous
		/// digest, then data, then salt, and rehashes the result count-1 more times; rounds repeat
		/// until enough bytes exist. Example with md5 (16-byte digest), key_len 16 and iv_len 0:
		/// D_i is 1, so the key is MD5 applied 100 times, starting from MD5(data).
		/// </summary>
		private static (byte[], byte[]) EVP_BytesToKey(string hash_name, byte[] data, byte[] salt, int count, int key_len, int iv_len = 0) {
			var m = HashAlgorithm.Create(hash_name);
			int md_size = m.HashSize / 8;
			int D_i = (int)Math.Ceiling((decimal)(key_len + iv_len) / (decimal)md_size);
			var keyiv = new List<byte>();
			var prev = new byte[0];
			for(int i = 1; i <= D_i; i++) {
				m.TransformBlock(prev, 0, prev.Length, null, 0);
				m.TransformBlock(data, 0, data.Length, null, 0);
				if(salt != null) {
					m.TransformBlock(salt, 0, salt.Length, null, 0);
				}
				// A zero-length final block finishes the hash so that m.Hash can be read.
				m.TransformFinalBlock(prev, 0, 0);
				prev = m.Hash;
				// A new instance replaces the finished one so the next round's TransformBlock
				// calls start from an empty hash state.
				m = HashAlgorithm.Create(hash_name);
				for(int x = 1; x < count; x++) {
					prev = m.ComputeHash(prev);
				}
				keyiv.AddRange(prev);
			}
			var key = new byte[key_len];
			byte[] iv = null; // libcrypto chokes (is intolerant of 0-length arrays instead of null)
			keyiv.CopyTo(0, key, 0, key.Length);
			if(iv_len > 0) {
				iv = new byte[iv_len];
				keyiv.CopyTo(key.Length, iv, 0, iv.Length);
			}
			return (key, iv);
		}

		/// <summary>
		/// Computes Adler-32, continuing from the prior value adler; max limits how many leading
		/// bytes are summed, and 0 means the whole array. Callers here seed with 0, and the writer
		/// and reader of each format use the same seed, so stored and computed values match. An
		/// empty array with max 0 returns the seed's value, 0.
		/// </summary>
		private static uint adler32(byte[] data, uint adler, int max = 0) {
			// http://en.wikipedia.org/wiki/Adler-32
			uint s1 = adler & 0xffff; // uint16_t
			uint s2 = (adler >> 16) & 0xffff; // uint16_t
			if(max == 0) {
				max = data.Length;
			}
			int index = 0;
			while(index < max) {
				// At most NMAX bytes are added between modulo reductions, so s1 and s2 cannot
				// overflow a uint.
				int len = Math.Min(NMAX, max - index);
				do {
					s1 += data[index++];
					s2 += s1;
				} while(--len > 0);
				s1 %= MOD_ADLER;
				s2 %= MOD_ADLER;
			}
			// s2 goes in the high 16 bits and s1 in the low 16 bits.
			return (s2 << 16) | s1;
		}
		/// <summary>
		/// Writes the value as 4 big-endian bytes whatever the machine order, which is the form
		/// Read_Int32BE and read32be expect.
		/// </summary>
		public static void Write(this MemoryStream self, int val) {
			var x = BitConverter.GetBytes(val); // int32_t
			if(BitConverter.IsLittleEndian) {
				Array.Reverse(x);
			}
			self.Write(x, 0, x.Length);
		}
		public static void Write(this MemoryStream self, uint val) {
			var x = BitConverter.GetBytes(val); // uint32_t
			if(BitConverter.IsLittleEndian) {
				Array.Reverse(x);
			}
			self.Write(x, 0, x.Length);
		}
		/// <summary>
		/// Reads 4 bytes and interprets them as a big-endian signed integer.
		/// </summary>
		public static int Read_Int32BE(this MemoryStream self) {
			byte[] a = new byte[4]; // int32_t
			self.Read(a, 0, a.Length);
			if(BitConverter.IsLittleEndian) {
				Array.Reverse(a);
			}
			return BitConverter.ToInt32(a, 0);
		}
		public static uint Read_UInt32BE(this MemoryStream self) {
			byte[] a = new byte[4]; // uint32_t
			self.Read(a, 0, a.Length);
			if(BitConverter.IsLittleEndian) {
				Array.Reverse(a);
			}
			return BitConverter.ToUInt32(a, 0);
		}

		/// <summary>
		/// Produces a 4-byte marker, the big-endian length of the Encrypt output, the big-endian
		/// Adler-32 of the UTF-8 plaintext, then the Encrypt output. For example, "hi" gives a
		/// 96-byte Encrypt output and a 108-byte record. The checksum covers the plaintext, so
		/// Stream_decrypt can only check it after decrypting.
		/// </summary>
		public static byte[] Block_encrypt2(string str, string password) {
			var enc = Encoding.UTF8.GetBytes(str);
			var enc2 = Encrypt(enc, password);
			using(var input = new MemoryStream()) {
				input.Write(CIPHER_MAGIC2, 0, CIPHER_MAGIC2.Length);
				input.Write(enc2.Length);
				input.Write(adler32(enc, 0));
				input.Write(enc2, 0, enc2.Length);
				// The stream is rewound so the whole record just written can be copied into res.
				input.Position = 0;
				byte[] res = new byte[CIPHER_MAGIC2.Length + 4 + 4 + enc2.Length];
				input.Read(res, 0, res.Length);
				return res;
			}
		}

		/// <summary>
		/// A decrypting stream with two modes. Without a source, input is pushed through Write and
		/// End and output is pulled through Read. With a source, Read pulls from the source itself
		/// and Write is refused. Input collects in inbuf, and decrypt moves it into outbuf either
		/// as decrypted record contents or as raw pass-through bytes; Read drains outbuf.
		/// </summary>
		public class Stream_decrypt : Stream {
			private Stream stream;
			private string password;
			/// <summary>
			/// Holds the password that last worked; it is tried first on each record and switches
			/// between password and conf.default_password when one fails.
			/// </summary>
			private string cur_pass;
			private int hdr_sz;
			private MemoryStream inbuf;
			int in_read; // location of consumed in bytes
			int in_write; // location of in bytes from stream
			private MemoryStream outbuf;
			int out_read; // location of consumed out bytes for Read()
			int out_write; // location of out bytes from in
			private bool can_read;
			private bool can_write;
			private bool is_open;
			
			public override bool CanRead { get { return can_read; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return can_write; } }
			/// <summary>
			/// Counts bytes held in outbuf, which is emptied once Read has consumed everything
			/// written.
			/// </summary>
			public override long Length { get { return outbuf.Length; } }
			public override long Position { get { return outbuf.Position; } set { throw new NotSupportedException(); } }
			public Stream_decrypt(string password) {
				this.password = password;
				cur_pass = this.password;
				// The record header is marker, length and checksum: 4 + 4 + 4 = 12 bytes.
				hdr_sz = CIPHER_MAGIC2.Length + 4 + 4;
				inbuf = new MemoryStream();
				outbuf = new MemoryStream();
				in_read = 0;
				in_write = 0;
				out_read = 0;
				out_write = 0;
				can_read = true;
				can_write = true;
				is_open = true;
			}
			/// <summary>
			/// With a source stream, input arrives only through Read, so Write is disabled.
			/// </summary>
			public Stream_decrypt(Stream stream, string password) : this(password) {
				this.stream = stream;
				this.can_write = false;
			}
			protected override void Dispose(bool disposing) {
				if(disposing) {
					is_open = false;
					can_write = false;
					can_read = false;
					stream?.Dispose();
					inbuf.Dispose();
					outbuf.Dispose();
				}
				base.Dispose(disposing);
			}
			/// <summary>
			/// Marks input as finished and flushes it. With end true, decrypt_next no longer holds
			/// back partial markers or incomplete records and emits them as raw bytes. In push
			/// mode, call this after the last Write.
			/// </summary>
			public void End() {
				can_write = false;
				decrypt(true);
			}

			public override void Write(byte[] buffer, int offset, int count) {
				if(!is_open) {
					throw new InvalidOperationException("stream is closed");
				}
				if(!can_write) {
					throw new InvalidOperationException("stream not writable");
				}
				inbuf.Write(buffer, offset, count);
				this.in_write += count;
				// Decrypting after each write makes complete records readable at once; incomplete
				// ones stay in inbuf.
				decrypt(false);
			}
			public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) {
				if(!is_open) {
					throw new InvalidOperationException("stream is closed");
				}
				if(!can_write) {
					throw new InvalidOperationException("stream not writable");
				}
				await inbuf.WriteAsync(buffer, offset, count, cancellationToken);
				this.in_write += count;
				decrypt(false);
			}

			public override int Read(byte[] buffer, int offset, int count) {
				if(!is_open) {
					throw new InvalidOperationException("stream is closed");
				}
				if(!can_read) {
					throw new InvalidOperationException("stream not readable");
				}

				int read;
				if(stream != null) {
					byte[] tbuffer = new byte[4096];
					// Reads the source 4096 bytes at a time; reading stops at end of source, where
					// End flushes the rest, or once outbuf has unread bytes.
					do {
						read = stream.Read(tbuffer, 0, tbuffer.Length);
						if(read == 0) {
							End(); // decrypt what is left, with end
							break;
						}
						inbuf.Write(tbuffer, 0, read);
						this.in_write += read;
					} while(!decrypt(false) || this.out_read == this.out_write); // until some output, as an empty record gives none
				}

				// read
				outbuf.Position = this.out_read;
				read = outbuf.Read(buffer, offset, count);
				this.out_read += read;
				// Once everything written has been consumed, outbuf and both counters are reset so
				// the buffer does not grow across records.
				if(this.out_read == this.out_write) {
					outbuf.Position = 0;
					outbuf.SetLength(0);
					this.out_read = this.out_write = 0;
				}
				return read;
			}
			/// <summary>
			/// Mirrors Read, and also checks for cancellation before each source read.
			/// </summary>
			public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) {
				if(!is_open) {
					throw new InvalidOperationException("stream is closed");
				}
				if(!can_read) {
					throw new InvalidOperationException("stream not readable");
				}
			
				int read;
				if(stream != null) {
					byte[] tbuffer = new byte[4096];
					do {
						if(cancellationToken.IsCancellationRequested) {
							throw new TaskCanceledException();
						}
						read = await stream.ReadAsync(tbuffer, 0, tbuffer.Length, cancellationToken);
						if(read == 0) {
							End(); // decrypt what is left, with end
							break;
						}
						await inbuf.WriteAsync(tbuffer, 0, read, cancellationToken);
						this.in_write += read;
					} while(!decrypt(false) || this.out_read == this.out_write); // until some output, as an empty record gives none
				}

				// read decrypted
				outbuf.Position = this.out_read;
				read = await outbuf.ReadAsync(buffer, offset, count, cancellationToken);
				this.out_read += read;
				if(this.out_read == this.out_write) {
					outbuf.Position = 0;
					outbuf.SetLength(0);
					this.out_read = this.out_write = 0;
				}
				return read;
			}

			/// <summary>
			/// Runs decrypt_next until it makes no progress, and reports whether any step did. When
			/// all input is consumed, inbuf's position and counters rewind to 0 so later writes
			/// reuse the buffer from its start. Its length is not reduced, so bytes past in_write
			/// may be stale, which decrypt_next guards against.
			/// </summary>
			private bool decrypt(bool end) {
				bool ok = false;
				for( ; decrypt_next(end); ) {
					ok = true;
				}
				if(in_read == in_write) {
					inbuf.Position = 0;
					in_read = in_write = 0;
				}
				return ok;
			}
			/// <summary>
			/// Takes one step from in_read: pass raw bytes up to the next marker, decode one
			/// complete record, or, at end, emit an unusable marker as raw bytes. It returns false
			/// when it needs more input or has nothing left.
			/// </summary>
			private bool decrypt_next(bool end) {
				// GetBuffer exposes the backing array, which can be longer than the data; only
				// indexes below in_write hold current input.
				byte[] buf = inbuf.GetBuffer();
				if(in_write <= in_read) {
					return false;
				}
				// With fewer than 4 unread bytes and more input still coming, wait, since they may
				// be the start of a marker.
				if(in_write - in_read < CIPHER_MAGIC2.Length && !end) {
					return false;
				}
				int pos = IndexOf(buf, CIPHER_MAGIC2, in_read);
				if(pos + CIPHER_MAGIC2.Length > in_write) {
					pos = -1; // found in the stale bytes past in_write
				}
				// keep back the last bytes while they may start a marker and more input can come
				int keep = (pos == -1 && !end ? CIPHER_MAGIC2.Length - 1 : 0);
				// Example: no full marker is found and the unread bytes end with the marker's
				// first two bytes. keep starts at 3; the three-byte tail does not match, the
				// two-byte tail does, so those two bytes stay in inbuf and the rest passes
				// through.
				for( ; keep > 0 && !new ArraySegment<byte>(buf, in_write - keep, keep).SequenceEqual(CIPHER_MAGIC2.Take(keep)); keep--) {}
				// Bytes before a marker, or all bytes when none is found, are copied to outbuf
				// unchanged, so plain data mixed with records passes through.
				if(pos == -1 || in_read < pos) {
					outbuf.Position = this.out_write;
					outbuf.Write(buf, in_read, (pos == -1 ? in_write - keep : pos) - in_read);
					this.out_write = (int)outbuf.Position;
					in_read = (pos == -1 ? in_write - keep : pos);
					return true;
				}
				else if(pos + hdr_sz > in_write) {
					if(!end) {
						return false;
					}
					else {
						return magic_err_buf(buf, ref in_read);
					}
				}

				int len = buf.read32be(pos + CIPHER_MAGIC2.Length);
				// The whole record must be present before it is decoded.
				if(pos + hdr_sz + len > in_write) {
					if(!end) {
						return false;
					}
					else {
						return magic_err_buf(buf, ref in_read);
					}
				}
				
				pos += CIPHER_MAGIC2.Length;
				pos += 4;
				uint adler = (uint)buf.read32be(pos);
				pos += 4;
				byte[] enc = new byte[len];
				Array.Copy(buf, pos, enc, 0, len);
				
				byte[] resb;
				int resn;
				// Decryption first uses cur_pass. On failure it tries the other of password and
				// conf.default_password, and if that one works, keeps it as cur_pass for later
				// records. If both fail, the marker is emitted raw.
				try {
					(resb, resn) = Decrypt(enc, cur_pass);
				}
				catch {
					if(cur_pass == password) {
						try {
							(resb, resn) = Decrypt(enc, conf.default_password);
						}
						catch {
							return magic_err_buf(buf, ref in_read);
						}
						cur_pass = conf.default_password;
					}
					else {
						try {
							(resb, resn) = Decrypt(enc, password);
						}
						catch {
							return magic_err_buf(buf, ref in_read);
						}
						cur_pass = password;
					}
				}
				pos += len;

				// The checksum over the resn plaintext bytes must equal the header value; on a
				// mismatch the marker is treated as raw data.
				if(adler != adler32(resb, 0, resn)) {
					return magic_err_buf(buf, ref in_read);
				}

				// in_read advances past the record only after decryption and the checksum both
				// succeed.
				in_read = pos;
				outbuf.Position = this.out_write;
				outbuf.Write(resb, 0, resn);
				this.out_write = (int)outbuf.Position;
				return true;
			}
			/// <summary>
			/// At each call site the marker sits at in_read. Its 4 bytes are copied to outbuf and
			/// offset moves past them, so the next scan starts inside the failed record, whose
			/// bytes pass through raw unless another marker appears. Returning true keeps decrypt
			/// looping.
			/// </summary>
			private bool magic_err_buf(byte[] data, ref int offset) {
				offset += CIPHER_MAGIC2.Length;
				outbuf.Position = this.out_write;
				outbuf.Write(data, offset - CIPHER_MAGIC2.Length, CIPHER_MAGIC2.Length);
				this.out_write = (int)outbuf.Position;
				return true;
			}			
			public override void Flush() {}
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
		}

		/// <summary>
		/// RC4 with a 256-entry state, reusing Keysize as that size: key scheduling repeats pwd
		/// cyclically, then each data byte is XORed with the next keystream byte. The same call
		/// encrypts and decrypts. pwd must be non-empty, since it is indexed modulo its length.
		/// </summary>
		public static byte[] RC4(byte[] pwd, byte[] data) {
			int a, i, j, k, tmp;
			int[] key = new int[Keysize], box = new int[Keysize];
			var cipher = new byte[data.Length];
			for(i = 0; i < Keysize; i++) {
				key[i] = pwd[i % pwd.Length];
				box[i] = i;
			}
			for(j = i = 0; i < Keysize; i++) {
				j = (j + box[i] + key[i]) % Keysize;
				tmp = box[i];
				box[i] = box[j];
				box[j] = tmp;
			}
			for(a = j = i = 0; i < data.Length; i++) {
				a++;
				a %= Keysize;
				j += box[a];
				j %= Keysize;
				tmp = box[a];
				box[a] = box[j];
				box[j] = tmp;
				k = box[((box[a] + box[j]) % Keysize)];
				cipher[i] = (byte)(data[i] ^ k);
			}
			return cipher;
		}

		// supports only blocks up to INT_MAX

		private static readonly byte[] CIPHER_MAGIC = BitConverter.GetBytes((uint)0xe5321f92);

		/// <summary>
		/// Record layout: marker, 16-byte salt, big-endian plaintext length, big-endian Adler-32 of
		/// the plaintext, then RC4 ciphertext of the same length. The RC4 key is the MD5-based
		/// EVP_BytesToKey result XORed with the salt, so each call uses a new keystream. For
		/// example, a 5-byte string gives 4+16+4+4+5 = 33 bytes.
		/// </summary>
		public static byte[] Block_encrypt(string str, byte[] password = null) {
			var enc = Encoding.UTF8.GetBytes(str);
			var pwd = EVP_BytesToKey("md5", password ?? DEF_PASSWORD, null, 100, 16).Item1;
			// The salt size is given in bits as 16 * 8, giving 16 bytes, one per key byte.
			var salt = gen_random_entropy(pwd.Length * 8);
			for(int i = 0; i < pwd.Length; i++) {
				pwd[i] = (byte)(pwd[i] ^ salt[i]);
			}
			using(var input = new MemoryStream()) {
				input.Write(CIPHER_MAGIC, 0, CIPHER_MAGIC.Length);
				input.Write(salt, 0, salt.Length);
				input.Write(enc.Length);
				input.Write(adler32(enc, 0));
				var enc2 = RC4(pwd, enc);
				input.Write(enc2, 0, enc2.Length);
				input.Position = 0;
				byte[] res = new byte[CIPHER_MAGIC.Length + salt.Length + 4 + 4 + enc2.Length];
				input.Read(res, 0, res.Length);
				return res;
			}
		}
		
		/// <summary>
		/// Data with no marker anywhere is returned as plain UTF-8 text, and a marker anywhere but
		/// offset 0 is rejected. The data must then hold the 28-byte header, the remaining length
		/// must equal the stored length exactly, and the checksum is checked after RC4.
		/// </summary>
		public static string Block_decrypt(byte[] data, byte[] password = null) {
			var pwd = EVP_BytesToKey("md5", password ?? DEF_PASSWORD, null, 100, 16).Item1;
			var pos = IndexOf(data, CIPHER_MAGIC, 0);
			if(pos == -1) {
				return Encoding.UTF8.GetString(data);
			}
			else if(pos != 0) {
				throw new System.IO.InvalidDataException();
			}
			// The salt is fixed at 16 bytes, matching the 16-byte key Block_encrypt XORs it with.
			var salt = new byte[16];
			if(data.Length < CIPHER_MAGIC.Length + salt.Length + 4 + 4) {
				throw new System.IO.InvalidDataException();
			}
			using(var input = new MemoryStream(data)) {
				input.Position += CIPHER_MAGIC.Length;
				input.Read(salt, 0, salt.Length);
				for(int i = 0; i < pwd.Length; i++) {
					pwd[i] = (byte)(pwd[i] ^ salt[i]);
				}
				int len = input.Read_Int32BE();
				uint adler = input.Read_UInt32BE();
				if(input.Length - input.Position != len) {
					throw new System.IO.InvalidDataException();
				}
				byte[] dec = new byte[len];
				input.Read(dec, 0, dec.Length);
				dec = RC4(pwd, dec);
				if(adler != adler32(dec, 0)) {
					throw new System.IO.InvalidDataException();
				}
				return Encoding.UTF8.GetString(dec);
			}
		}
		
		/// <summary>
		/// Returns the first index at or after offset where seq occurs, or -1 if seq is null or
		/// empty, the array is empty, offset is out of range, or seq is longer than the array.
		/// Array.IndexOf finds each candidate first byte and the rest is compared; a match must fit
		/// entirely inside the array.
		/// </summary>
		public static int IndexOf(this byte[] self, byte[] seq, int offset = 0) {
			if(seq == null || self.Length == 0 || seq.Length == 0 || self.Length < seq.Length || offset < 0 || offset >= self.Length) {
				return -1;
			}

			for(; offset < self.Length; ) {
				bool ok = true;
				int idx = Array.IndexOf(self, seq[0], offset);
				if(idx == -1 || idx + seq.Length > self.Length) {
					break;
				}
				for(int i = 1; i < seq.Length; i++) {
					if(self[idx + i] != seq[i]) {
						ok = false;
						break;
					}
				}
				if(ok) {
					return idx;
				}
				offset = idx + 1;
			}
			return -1;
		}
	}
}
