/*
 * Inflates zlib data into an 8 MiB scratch buffer, returning only the bytes produced, or null on
 * an error code.
 */
using ComponentAce.Compression.Libs.zlib;

namespace PS2Lunch
{
    public class CodeBreakerRFC1950
    {
        public CodeBreakerRFC1950()
        {
        }

        public byte[] decompressRFC1950(byte[] compressDatas)
        {
            ZStream stream = new ZStream();
            byte[] tmpBuf = new byte[0x800000];

            // 15 selects the largest, 32 KB, history window.
            stream.inflateInit(15);

            stream.avail_in = compressDatas.Length;
            stream.avail_out = tmpBuf.Length;
            stream.next_in = compressDatas;
            stream.next_out = tmpBuf;

            int zResult;
            do
            {
                // Looping stops at stream end, a full buffer, spent input or an error.
                zResult = stream.inflate(ZlibConst.Z_SYNC_FLUSH);
            } while (zResult == ZlibConst.Z_OK);

            stream.inflateEnd();

            // Accepting Z_BUF_ERROR keeps the partial output from truncated input.
            if (zResult == ZlibConst.Z_OK || zResult == ZlibConst.Z_BUF_ERROR || zResult == ZlibConst.Z_STREAM_END)
            {
                // total_out counts only the bytes written, so the copy drops the unused tail of
                // the buffer.
                byte[] unCompressDatas = new byte[stream.total_out];
                System.Buffer.BlockCopy(tmpBuf, 0, unCompressDatas, 0, (int)stream.total_out);
                return (byte[])unCompressDatas.Clone();
            }
            
            return null;
        }
    }
}
