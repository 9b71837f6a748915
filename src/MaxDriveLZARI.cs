/*
 * Decompresses LZARI data. An adaptive arithmetic decoder reads the input bit by bit, and each
 * decoded symbol is either a literal byte or a match that copies earlier output from a 4096-byte
 * ring buffer. decompressMaxDriveLZARI resets the coder, calls StartDecode and StartModel, then
 * loops DecodeChar and DecodePosition until the header's length is filled. All coder state lives
 * in instance fields, so one instance serves one call at a time.
 */
using System;
using System.Text;

namespace PS2Lunch {
	public class MaxDriveLZARI : IDisposable {
		private const int N = 4096;
		private const int F = 60;
		private const int THRESHOLD = 2;
		private const int NIL = N;
		private byte[] text_buf = new byte[N + F - 1];
		private const int M = 15;
		/// <summary>
		/// These are interval bounds for a 17-bit coder: Q1 = 32768, Q2 = 65536, Q3 = 98304 and Q4
		/// = 131072. StartDecode reads 17 bits to match that width.
		/// </summary>
		private const uint Q1 = (uint)1 << M;
		private const uint Q2 = 2 * Q1;
		private const uint Q3 = 3 * Q1;
		private const uint Q4 = 4 * Q1;
		private const uint MAX_CUM = Q1-1;
		/// <summary>
		/// There are 314 symbols. Codes 0–255 are literal bytes, and 256–313 are match lengths 3 to
		/// 60 (c - 255 + THRESHOLD).
		/// </summary>
		private const int N_CHAR = (256 - THRESHOLD + F);

		private uint high = Q4;
		private int buffer;
		private int mask;
		private uint low = 0;
		private uint value = 0;


		private int[] char_to_sym = new int[N_CHAR];
		private int[] sym_to_char = new int[N_CHAR + 1];
		private int[] sym_freq = new int[N_CHAR + 1];
		private int[] sym_cum = new int[N_CHAR + 1];
		private int[] position_cum = new int[N + 1];
		private byte[] decodeDatas;
		private byte[] dataBuffer;
		private int compresspointer = 0;

		//Decoder
		private int GetBit() {
			mask >>= 1;
			if (mask == 0) {
				// Past the end of input, zero bits are returned so the decoder can still finish
				// its last symbols.
				if (compresspointer >= dataBuffer.Length) return 0;
				buffer = dataBuffer[compresspointer++];
				mask = 128;
			}
			return (((buffer & mask) != 0) ? 1 : 0);
		}

		private void StartModel() {
			int ch, sym;
			sym_cum[N_CHAR] = 0;
			for (sym = N_CHAR; sym >= 1; sym--) {
				ch = sym - 1;
				char_to_sym[ch] = sym;
				sym_to_char[sym] = ch;
				sym_freq[sym] = 1;
				sym_cum[sym - 1] = sym_cum[sym] + sym_freq[sym];
			}
			sym_freq[0] = 0;

			position_cum[N] = 0;
			// Fixed position weights favour recent matches: offset 0 gets 10000/201 = 49 and
			// offset 4095 gets 10000/4296 = 2. This table is never updated.
			for (int i = N; i >= 1; i--)
				position_cum[i - 1] = position_cum[i] + 10000 / (i + 200);
		}


		private void UpdateModel(int sym) {
			int i, ch_i, ch_sym;

			// When the total frequency reaches MAX_CUM (32767), all frequencies are halved,
			// rounding up so none drops to 0, and the cumulative counts are rebuilt.
			if (sym_cum[0] >= MAX_CUM) {
				int c = 0;
				for (i = N_CHAR; i > 0; i--) {
					sym_cum[i] = c;
					c += sym_freq[i] = (sym_freq[i] + 1) >> 1;
				}
				sym_cum[0] = c;
			}
			// Symbols stay sorted by falling frequency, so sym swaps places with the lowest index
			// sharing its count before that count is raised. sym_freq[0] = 0 stops the scan.
			i = sym;
			while (sym_freq[i] == sym_freq[i - 1]) i--;
			if (i < sym) {
				ch_i = sym_to_char[i];
				ch_sym = sym_to_char[sym];
				sym_to_char[i] = ch_sym;
				sym_to_char[sym] = ch_i;
				char_to_sym[ch_i] = sym;
				char_to_sym[ch_sym] = i;
			}
			sym_freq[i]++;
			while (--i >= 0) sym_cum[i]++;
		}

		/// <summary>
		/// sym_cum falls as the index rises, so this returns the smallest index in 1..N_CHAR whose
		/// cumulative count is at or below x.
		/// </summary>
		private int BinarySearchSym(uint x) {
			int i = 1;
			int j = N_CHAR;
			while (i < j) {
				int k = (i + j) / 2;
				if (sym_cum[k] > x) {
					i = k + 1;
				} else {
					j = k;
				}
			}
			return i;
		}

		private int BinarySearchPos(uint x) {
			int i = 1;
			int j = N;
			while (i < j) {
				int k = (i + j) / 2;
				if (position_cum[k] > x) {
					i = k + 1;
				} else {
					j = k;
				}
			}
			return i - 1;
		}

		private void StartDecode() {
			for (int i = 0; i < 17; i++) value = value * 2 + (uint)GetBit();
		}

		private int DecodeChar() {
			uint range = high - low;
			int sym = BinarySearchSym((uint)((int)(value - low + 1) * sym_cum[0] - 1) / range);
			high = low + (range * (uint)sym_cum[sym - 1]) / (uint)sym_cum[0];
			low += (range * (uint)sym_cum[sym]) / (uint)sym_cum[0];
			// Doubles the interval, reading one bit each time, until it straddles Q2 and reaches
			// below Q1 or above Q3.
			for (; ; ) {
				if (low >= Q2) {
					value -= Q2;
					low -= Q2;
					high -= Q2;
				} else if (low >= Q1 && high <= Q3) {
					value -= Q1;
					low -= Q1;
					high -= Q1;
				} else if (high > Q2) {
					break;
				}
				low += low;
				high += high;
				value = value * 2 + (uint)GetBit();
			}
			int ch = sym_to_char[sym];
			UpdateModel(sym);
			return ch;
		}

		private int DecodePosition() {
			uint range = high - low;
			int position = BinarySearchPos((uint)((((value - low + 1) * (long)position_cum[0]) - 1) / (long)(range)));
			high = low + (range * (uint)position_cum[position]) / (uint)position_cum[0];
			low += (range * (uint)position_cum[position + 1]) / (uint)position_cum[0];
			for (; ; ) {
				if (low >= Q2) {
					value -= Q2;
					low -= Q2;
					high -= Q2;
				} else if (low >= Q1 && high <= Q3) {
					value -= Q1;
					low -= Q1;
					high -= Q1;
				} else if (high > Q2) {
					break;
				}
				low += low;
				high += high;
				value = value * 2 + (uint)GetBit();
			}
			return position;
		}

		public byte[] decompressMaxDriveLZARI(byte[] compressDatas) {
			int data_len;
			int i, j, c;
			// Input shorter than 92 bytes, a negative length, or any exception while decoding
			// returns null. Bytes 88–91 hold the output length, and the coded bits start at byte
			// 92.
			if (compressDatas == null || compressDatas.Length < 92) return null;
			dataBuffer = (byte[])compressDatas.Clone();
			data_len = BitConverter.ToInt32(compressDatas, 88);
			if (data_len < 0) return null;
			compresspointer = 92;
			high = Q4; low = 0; value = 0; mask = 0; buffer = 0;
			StartDecode();
			StartModel();
			// The ring buffer starts as spaces and writing begins at N - F = 4036, so early
			// matches may copy spaces.
			for (i = 0; i < N - F; i++) text_buf[i] = (byte)' ';   //  Clear Work Memory

			int r = N - F;
			try {
				decodeDatas = new byte[data_len];
				for (int count = 0; count < data_len; ) {
					c = DecodeChar();
					if (c < 256) {
						decodeDatas[count] = (byte)(c & 0xff);
						text_buf[r++] = (byte)(c & 0xff); r &= (N - 1);
						count++;
					} else {
						// Position p refers to the byte p + 1 back from r: with r = 4036 and p =
						// 0, copying starts at 4035.
						i = (r - DecodePosition() - 1) & (N - 1);
						j = c - 255 + THRESHOLD;
						for (int k = 0; k < j; k++) {
							c = text_buf[(i + k) & (N - 1)];
							decodeDatas[count] = (byte)(c & 0xff);
							text_buf[r++] = (byte)(c & 0xff); r &= (N - 1);
							count++;
						}
					}
				}
				return (byte[])decodeDatas.Clone();
			}
			catch { return null; }
		}
		public void Dispose() {
			text_buf = null;
			char_to_sym = null;
			sym_to_char = null;
			sym_freq = null;
			sym_cum = null;
			position_cum = null;
			decodeDatas = null;
			dataBuffer = null;
		}
	}
}
