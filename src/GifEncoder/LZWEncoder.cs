using System;
using System.Collections.Generic;
using System.IO;

namespace GifEncoder
{
    /// <summary>
    /// Writes a frame's palette indices as GIF image data: the minimum code size byte, then
    /// variable-width LZW codes packed LSB-first into sub-blocks of up to 255 bytes, then a
    /// zero-length block terminator.
    /// </summary>
    public class LZWEncoder
    {
        private const int MaxBits = 12;
        private const int MaxCodes = 1 << MaxBits;

        private readonly int pixelCount;
        private readonly byte[] pixels;
        private readonly int initCodeSize;

        private Stream output;
        private readonly byte[] block = new byte[255];
        private int blockLength;
        private int bitBuffer;
        private int bitCount;

        public LZWEncoder(int width, int height, byte[] indexedPixels, int colorDepth)
        {
            pixels = indexedPixels;
            pixelCount = Math.Min(width * height, indexedPixels.Length);
            // GIF allows no minimum code size below 2, even for two-colour images.
            initCodeSize = Math.Max(2, colorDepth);
        }

        /// <summary>
        /// Writes the complete image data, terminator included.
        /// </summary>
        public void Encode(Stream os)
        {
            output = os;
            blockLength = 0;
            bitBuffer = 0;
            bitCount = 0;
            os.WriteByte((byte)initCodeSize);
            Compress();
            os.WriteByte(0);
        }

        private void Compress()
        {
            int clearCode = 1 << initCodeSize;
            int endCode = clearCode + 1;
            int codeSize = initCodeSize + 1;
            int nextCode = clearCode + 2;
            // Key is the prefix code followed by the next pixel; value is the code for both.
            var table = new Dictionary<int, int>();

            // A leading clear code lets decoders start from a known state.
            WriteCode(clearCode, codeSize);
            if (pixelCount > 0)
            {
                int prefix = pixels[0];
                for (int i = 1; i < pixelCount; i++)
                {
                    int c = pixels[i];
                    int key = (prefix << 8) | c;
                    if (table.TryGetValue(key, out int code))
                    {
                        prefix = code;
                        continue;
                    }

                    WriteCode(prefix, codeSize);
                    if (nextCode < MaxCodes)
                    {
                        table[key] = nextCode;
                        // Decoders widen as soon as this code exists, since the next code read
                        // may be it; the encoder widens at the same point to stay in step.
                        if (nextCode == 1 << codeSize && codeSize < MaxBits)
                        {
                            codeSize++;
                        }
                        nextCode++;
                    }
                    else
                    {
                        // Table full: start over rather than keep using stale strings.
                        WriteCode(clearCode, codeSize);
                        table.Clear();
                        codeSize = initCodeSize + 1;
                        nextCode = clearCode + 2;
                    }
                    prefix = c;
                }
                WriteCode(prefix, codeSize);
                // The decoder still adds an entry for this last code, which can widen the end
                // code.
                if (nextCode < MaxCodes && nextCode == 1 << codeSize && codeSize < MaxBits)
                {
                    codeSize++;
                }
            }
            WriteCode(endCode, codeSize);

            if (bitCount > 0)
            {
                AddByte((byte)bitBuffer);
            }
            FlushBlock();
        }

        private void WriteCode(int code, int size)
        {
            // Codes fill each byte from its lowest bit up.
            bitBuffer |= code << bitCount;
            bitCount += size;
            while (bitCount >= 8)
            {
                AddByte((byte)bitBuffer);
                bitBuffer >>= 8;
                bitCount -= 8;
            }
        }

        private void AddByte(byte value)
        {
            block[blockLength++] = value;
            if (blockLength == block.Length)
            {
                FlushBlock();
            }
        }

        private void FlushBlock()
        {
            if (blockLength > 0)
            {
                output.WriteByte((byte)blockLength);
                output.Write(block, 0, blockLength);
                blockLength = 0;
            }
        }
    }
}
