/*
 * Writes an animated GIF to a file one frame at a time. The constructor opens the file and writes
 * the header, each AddFrame appends one image, and Finish writes the trailer and closes the
 * stream, so Finish or Cancel must come last. The first frame fixes the size, builds the single
 * global palette with NeuQuant, and writes the screen descriptor, palette and loop extension.
 * Every frame then turns texture pixels into top-down RGB, maps them to palette indices, marks
 * pixels close to what is already visible as transparent, and LZW-encodes the indices.
 */
using System;
using System.IO;
using UnityEngine;

namespace GifEncoder
{
    public class AnimatedGifEncoder
    {
        protected int width;
        protected int height;

        /// <summary>
        /// With repeat left at 0, the loop extension is written and requests endless looping.
        /// </summary>
        protected int repeat;
        protected int delay;

        protected FileStream fs;
        protected Color32[] currentFramePixels;
        protected Byte[] pixels;
        /// <summary>
        /// visiblePixels holds the RGB a viewer currently sees, so later frames need only send the
        /// pixels that changed.
        /// </summary>
        protected Byte[] visiblePixels;
        protected Byte[] indexedPixels;

        protected int colorDepth;
        protected Byte[] colorTab;

        protected int palSize;
        
        protected bool firstFrame = true;

        protected bool sizeSet = false;

        protected int sample = 10;
        protected NeuQuant nq;
        protected bool[] usedEntry = new bool[256];

        public AnimatedGifEncoder(string filePath)
        {
            fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
            WriteString("GIF89a");
        }

        public void SetDelay(int ms)
        {
            // GIF delays are in hundredths of a second, so 150 ms becomes 15 and 4 ms rounds to 0.
            delay = (int)Math.Round(ms / 10.0f);
        }

        public void AddFrame(Texture2D frame)
        {
            if (sizeSet == false)
            {
                width = frame.width;
                height = frame.height;
                sizeSet = true;
            }

            // Later frames are read using the first frame's width and height, so they need the
            // same dimensions.
            currentFramePixels = frame.GetPixels32();

            GetImagePixels();
            AnalyzePixels();

            if (firstFrame)
            {
                WriteLSD();
                WritePalette();
                if (repeat >= 0)
                {
                    WriteNetscapeExt();
                }
            }

            WriteGraphicCtrlExt();
            WriteImageDesc();
            WritePixels();

            firstFrame = false;
        }

        public void Finish()
        {
            fs.WriteByte(0x3B);
            fs.Flush();
            fs.Close();
        }

        public void Cancel()
        {
            // The name is read before Finish closes the stream, and the partial file is then
            // deleted.
            string path = fs.Name;
            Finish();
            File.Delete(path);
        }

        private void AnalyzePixels()
        {
            if (firstFrame)
            {
                // Because only the first frame is quantized, every later frame is mapped onto that
                // one palette.
                nq = new NeuQuant(pixels, pixels.Length, sample);
                colorTab = nq.Process();
                visiblePixels = new Byte[pixels.Length];
            }

            int numberOfPixels = pixels.Length / 3;
            indexedPixels = new Byte[numberOfPixels];
            for (int i = 0; i < numberOfPixels; i++)
            {
                int index = i * 3;
                int colorIndex2 = index + 1;
                int colorIndex3 = colorIndex2 + 1;
                // A pixel is redrawn if any channel differs by more than 3 from the visible value.
                // Visible (100,100,100) against new (102,99,103) stays transparent, while against
                // (104,100,100) it is remapped.
                if (firstFrame ||
                    Math.Abs(pixels[index] - visiblePixels[index]) > 3 ||
                    Math.Abs(pixels[colorIndex2] - visiblePixels[colorIndex2]) > 3 ||
                    Math.Abs(pixels[colorIndex3] - visiblePixels[colorIndex3]) > 3)
                {
                    visiblePixels[index] = pixels[index];
                    visiblePixels[colorIndex2] = pixels[colorIndex2];
                    visiblePixels[colorIndex3] = pixels[colorIndex3];
                    indexedPixels[i] = (byte)nq.Map(pixels[index], pixels[colorIndex2], pixels[colorIndex3]);
                }
                else
                {
                    // Index PaletteSize is the index the control extension declares transparent,
                    // so the earlier frame shows through.
                    indexedPixels[i] = (byte)NeuQuant.PaletteSize;
                }
                usedEntry[indexedPixels[i]] = true;
            }

            // colorDepth is the number of bits per index; a PaletteSize of 255, for example, gives
            // log2(256) = 8 and a palSize of 7.
            colorDepth = (int)Math.Log(NeuQuant.PaletteSize + 1, 2);
            palSize = colorDepth - 1;
        }

        private void GetImagePixels()
        {
            pixels = new Byte[3 * currentFramePixels.Length];
            for (int h = 0; h < height; h++)
            {
                for (int w = 0; w < width; w++)
                {
                    // Texture rows run from bottom to top and GIF rows from top to bottom, so
                    // output row h is read from source row height-1-h.
                    Color32 c = currentFramePixels[((height - 1 - h) * width + w)];
                    pixels[h * width * 3 + w * 3] = c.r;
                    pixels[h * width * 3 + w * 3 + 1] = c.g;
                    pixels[h * width * 3 + w * 3 + 2] = c.b;
                }
            }
        }

        private void WriteGraphicCtrlExt()
        {
            fs.WriteByte(0x21); // extension intro
            fs.WriteByte(0xF9);  // GCE label 
            fs.WriteByte(4);  // data block size 
            // In the packed field, 0 on the first frame sets no transparency flag. On later
            // frames, 5 sets disposal method 1, which keeps the frame in place, plus the
            // transparency flag, so unchanged pixels keep showing the previous image.
            if (firstFrame)
            {
                fs.WriteByte(0);
            }
            else
            {
                fs.WriteByte(5);
            }
            WriteShort(delay);
            fs.WriteByte((byte)NeuQuant.PaletteSize); // transparent color index 
            fs.WriteByte(0); // block terminator					
        }

        private void WriteImageDesc()
        {
            fs.WriteByte(0x2C); // image separator 
            WriteShort(0); // image position x,y = 0,0 
            WriteShort(0);
            WriteShort(width); // image size 
            WriteShort(height);
            fs.WriteByte(0); // no LCT - use global 			
        }

        private void WriteLSD()
        {
            WriteShort(width);
            WriteShort(height);

            // packed fields
            fs.WriteByte(Convert.ToByte(0xF0 | palSize)); // 1 : global color table flag = 1 
            fs.WriteByte(0); // background color index
            fs.WriteByte(0); // pixel aspect ratio - assume 1:1                
        }

        // Writes Netscape application extension to define repeat count.
        private void WriteNetscapeExt()
        {
            fs.WriteByte(0x21); // extension introducer		
            fs.WriteByte(255); // app extension label
            fs.WriteByte(11); // block size
            WriteString("NETSCAPE2.0"); // app id + auth code 			
            fs.WriteByte(3); // sub-block size
            fs.WriteByte(1); // loop sub-block id
            WriteShort(repeat); // loop count (extra iterations, 0=endless)
            fs.WriteByte(0); // block terminator
        }

        private void WritePalette()
        {
            fs.Write(colorTab, 0, colorTab.Length);
            // Pads with zero bytes up to PaletteSize+1 RGB entries, so the table reaches the size
            // the descriptor announced.
            int n = (3 * (NeuQuant.PaletteSize + 1)) - colorTab.Length;
            for (int i = 0; i < n; i++)
                fs.WriteByte(0);
        }

        private void WritePixels()
        {
            LZWEncoder encoder = new LZWEncoder(width, height, indexedPixels, colorDepth);
            encoder.Encode(fs);
        }

        /// <summary>
        /// Writes a little-endian 16-bit value, so 300 is written as 0x2C and then 0x01.
        /// </summary>
        private void WriteShort(int value)
        {
            fs.WriteByte(Convert.ToByte(value & 0xFF));
            fs.WriteByte(Convert.ToByte((value >> 8) & 0xFF));
        }

        private void WriteString(string s)
        {
            // Each char is cast to a single byte, so only ASCII text comes out unchanged.
            char[] chars = s.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                fs.WriteByte((byte)chars[i]);
            }
        }
    }
}
