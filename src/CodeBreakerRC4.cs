using System;

namespace PS2Lunch
{
    public class CodeBreakerRC4 : IDisposable
    {
        byte[] constCbsRC4 = new byte[256]; // placeholder for the 256-byte initial RC4 state

        byte[] cbsRC4 = new byte[256];

        public CodeBreakerRC4()
        {
        }

        public byte[] decryptRC4(byte[] encryptDatas)
        {
            int cbCodeOffset = 0;
            int x = 0;
            byte[] byteRet = new byte[encryptDatas.Length - cbCodeOffset];

            // Reloading the state from constCbsRC4 on every call restarts the keystream, so each
            // buffer decrypts independently of earlier calls.
            System.Buffer.BlockCopy(constCbsRC4, 0, cbsRC4, 0, constCbsRC4.Length);

            for (int i = 0; i < encryptDatas.Length - cbCodeOffset; i++)
            {
                // z is the running keystream index; byte 0 uses slot 1, and slot 0 comes after
                // slot 255.
                int z = (i + 1) % 0x100;
                x = (x + cbsRC4[z]) % 0x100;
                byte t = cbsRC4[x];
                cbsRC4[x] = cbsRC4[z];
                cbsRC4[z] = t;
                // Output byte i is input i XOR the state byte at (S[z]+S[x]) mod 256.
                byteRet[i] = (byte)(encryptDatas[i + cbCodeOffset] ^ cbsRC4[(cbsRC4[z] + cbsRC4[x]) & 0xFF]);
            }

            return (byte[])byteRet.Clone();
        }

        public void Dispose()
        {
            constCbsRC4 = null;
            cbsRC4 = null;
        }
    }
}
