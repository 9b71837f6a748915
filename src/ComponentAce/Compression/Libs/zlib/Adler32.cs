/*
 * Computes the Adler-32 checksum of a slice of a byte array, continuing from a running value so
 * data can be checksummed in pieces.
 */
namespace ComponentAce.Compression.Libs.zlib {
	/// <summary>
	/// Calculates adler32 checksum on a byte array (length + position)
	/// </summary>
	internal sealed class Adler32 {
		/// <summary>
		/// BASE is the largest prime below 65536. NMAX bytes are summed before both sums are
		/// reduced modulo BASE.
		/// </summary>
		const int BASE = 65521;
		const int NMAX = 5552;

		internal long adler32(long adler, byte[] buf, int index, int len) {
			// A null buffer yields 1, the starting Adler-32 value.
			if (buf == null) { return 1L; }
			long s1 = adler & 0xffff;
			long s2 = (adler >> 16) & 0xffff;
			int k;

			while (len > 0) {
				k = len < NMAX ? len : NMAX;
				len -= k;
				while (k >= 16) {
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					s1 += buf[index++] & 0xff; s2 += s1;
					k -= 16;
				}
				if (k != 0) {
					do {
						s1 += buf[index++] & 0xff; s2 += s1;
					}
					while (--k != 0);
				}
				s1 %= BASE;
				s2 %= BASE;
			}
			// s2 goes in the high 16 bits and s1 in the low. From adler 1, the byte 97 gives s1 =
			// 98 and s2 = 98, so the result is 0x00620062.
			return ((s2) << 16) | s1;
		}
	}
}
