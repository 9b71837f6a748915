// Stand-in for the parts of ComponentAce's zlib (ZStream, ZlibConst) that src/ lacks and no
// registry serves: only the members CodeBreakerRFC1950 calls. Inflating is handed on to
// System.IO.Compression.DeflateStream; the stream's Adler-32 is checked with src/'s Adler32.
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
    public sealed class ZlibConst
    {
        public const int Z_SYNC_FLUSH = 2;
        public const int Z_OK = 0;
        public const int Z_STREAM_END = 1;
        public const int Z_STREAM_ERROR = -2;
        public const int Z_DATA_ERROR = -3;
        public const int Z_BUF_ERROR = -5;
    }

    public sealed class ZStream
    {
        public byte[] next_in;
        public int next_in_index;
        public int avail_in;
        public long total_in;
        public byte[] next_out;
        public int next_out_index;
        public int avail_out;
        public long total_out;

        private int windowBits;
        private bool finished;

        public int inflateInit(int w)
        {
            windowBits = w;
            finished = false;
            total_in = total_out = 0;
            return ZlibConst.Z_OK;
        }

        /// <summary>
        /// Inflates the whole zlib stream in next_in into next_out in one call. Gives
        /// Z_STREAM_END when the stream and its Adler-32 are good, Z_DATA_ERROR for a bad header,
        /// bad deflate data or a wrong checksum, Z_BUF_ERROR when next_out can't hold it all
        /// (next_out then holds what fitted).
        /// </summary>
        public int inflate(int flush)
        {
            if (finished)
            {
                return ZlibConst.Z_STREAM_END;
            }
            if (next_in == null || next_out == null)
            {
                return ZlibConst.Z_STREAM_ERROR;
            }
            int start = next_in_index;
            if (avail_in < 6)
            {
                return ZlibConst.Z_BUF_ERROR;
            }
            int cmf = next_in[start], flg = next_in[start + 1];
            if ((cmf & 0x0F) != 8 || (cmf >> 4) + 8 > windowBits || ((cmf << 8) | flg) % 31 != 0 || (flg & 0x20) != 0)
            {
                return ZlibConst.Z_DATA_ERROR;
            }
            int produced = 0;
            try
            {
                using (MemoryStream input = new MemoryStream(next_in, start + 2, avail_in - 6))
                using (DeflateStream inflater = new DeflateStream(input, CompressionMode.Decompress))
                {
                    int n;
                    while ((n = inflater.Read(next_out, next_out_index + produced, avail_out - produced)) > 0)
                    {
                        produced += n;
                        if (produced == avail_out && inflater.ReadByte() >= 0)
                        {
                            total_out += produced;
                            next_out_index += produced;
                            avail_out = 0;
                            return ZlibConst.Z_BUF_ERROR;
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                return ZlibConst.Z_DATA_ERROR;
            }
            int end = start + avail_in;
            long expected = ((long)next_in[end - 4] << 24) | ((long)next_in[end - 3] << 16) | ((long)next_in[end - 2] << 8) | next_in[end - 1];
            if (new Adler32().adler32(1, next_out, next_out_index, produced) != expected)
            {
                return ZlibConst.Z_DATA_ERROR;
            }
            total_in += avail_in;
            next_in_index += avail_in;
            avail_in = 0;
            total_out += produced;
            next_out_index += produced;
            avail_out -= produced;
            finished = true;
            return ZlibConst.Z_STREAM_END;
        }

        public int inflateEnd()
        {
            return ZlibConst.Z_OK;
        }
    }
}
