using System;

namespace GifEncoder
{
    /// <summary>
    /// Neural-net colour quantiser: a one-dimensional Kohonen self-organising map whose neurons
    /// start on the grey diagonal of the RGB cube and are pulled towards sampled pixels. The
    /// learned neurons become the palette, sorted by green so that lookups can stop early.
    /// Call Process once before Map.
    /// </summary>
    public class NeuQuant
    {
        /// <summary>
        /// Number of neurons and so of palette colours; one below 256 to leave an index free.
        /// </summary>
        public const int PaletteSize = 255;

        // Learning runs in this many cycles; step size and neighbourhood shrink after each.
        private const int Cycles = 100;

        // Fewest samples to learn from, about 40 per neuron; costs a few milliseconds at most.
        private const int MinSamples = 10000;

        // Samples walk the image by a prime stride so they spread over it without a pattern.
        private const int Prime1 = 499;
        private const int Prime2 = 491;
        private const int Prime3 = 487;
        private const int Prime4 = 503;
        private const int MinPictureBytes = 3 * Prime4;

        // Colours carry 4 fraction bits while learning, so small pulls are not lost.
        private const int NetBiasShift = 4;

        // Frequency and bias are fixed point with 16 fraction bits. Beta (1/1024) is how fast
        // the frequency estimate moves; gamma (1024) scales it into a distance bias.
        private const int IntBiasShift = 16;
        private const int IntBias = 1 << IntBiasShift;
        private const int GammaShift = 10;
        private const int BetaShift = 10;
        private const int Beta = IntBias >> BetaShift;
        private const int BetaGamma = IntBias << (GammaShift - BetaShift);

        // Neighbourhood radius starts at an eighth of the net, with 6 fraction bits.
        private const int RadiusBiasShift = 6;
        private const int InitRadius = (PaletteSize >> 3) << RadiusBiasShift;
        private const int RadiusDec = 30;

        // Learning rate alpha starts at 1.0, with 10 fraction bits.
        private const int AlphaBiasShift = 10;
        private const int InitAlpha = 1 << AlphaBiasShift;
        private const int RadBiasShift = 8;
        private const int RadBias = 1 << RadBiasShift;
        private const int AlphaRadBias = 1 << (AlphaBiasShift + RadBiasShift);

        private readonly byte[] pixels;
        private readonly int length;
        private int sample;

        private readonly int[][] network = new int[PaletteSize][]; // r, g, b per neuron
        private readonly int[] bias = new int[PaletteSize];
        private readonly int[] freq = new int[PaletteSize];
        private readonly int[] radPower = new int[InitRadius >> RadiusBiasShift];
        private readonly int[] netIndex = new int[256]; // green value to a neuron near it

        /// <summary>
        /// Prepares a net for packed r, g, b bytes. Sample 1 looks at every pixel; higher values
        /// (up to 30) look at fewer and learn faster.
        /// </summary>
        public NeuQuant(byte[] rgb, int length, int sample)
        {
            pixels = rgb;
            // Whole pixels only, and never past the array.
            this.length = Math.Min(length, rgb.Length) / 3 * 3;
            this.sample = Math.Clamp(sample, 1, 30);
            for (int i = 0; i < PaletteSize; i++)
            {
                int v = (i << (NetBiasShift + 8)) / PaletteSize;
                network[i] = new int[] { v, v, v };
                freq[i] = IntBias / PaletteSize;
            }
        }

        /// <summary>
        /// Learns the palette and returns it as PaletteSize r, g, b triples.
        /// </summary>
        public byte[] Process()
        {
            Learn();
            byte[] map = new byte[PaletteSize * 3];
            for (int i = 0; i < PaletteSize; i++)
            {
                for (int c = 0; c < 3; c++)
                {
                    // Drop the fraction bits, rounding, and keep the result a valid byte.
                    int v = (network[i][c] + (1 << (NetBiasShift - 1))) >> NetBiasShift;
                    network[i][c] = Math.Clamp(v, 0, 255);
                }
            }
            BuildIndex();
            for (int i = 0; i < PaletteSize; i++)
            {
                map[i * 3] = (byte)network[i][0];
                map[i * 3 + 1] = (byte)network[i][1];
                map[i * 3 + 2] = (byte)network[i][2];
            }
            return map;
        }

        /// <summary>
        /// Returns the palette index of the colour nearest to r, g, b.
        /// </summary>
        public int Map(int r, int g, int b)
        {
            // Walk outwards from the neurons of similar green; once the green gap alone is no
            // better than the best match, nothing further that way can win.
            int bestDist = int.MaxValue;
            int best = 0;
            int up = netIndex[Math.Clamp(g, 0, 255)];
            int down = up - 1;
            while (up < PaletteSize || down >= 0)
            {
                if (up < PaletteSize)
                {
                    int[] n = network[up];
                    int dist = n[1] - g;
                    if (dist >= bestDist)
                    {
                        up = PaletteSize;
                    }
                    else
                    {
                        dist = Math.Abs(dist) + Math.Abs(n[0] - r) + Math.Abs(n[2] - b);
                        if (dist < bestDist)
                        {
                            bestDist = dist;
                            best = up;
                        }
                        up++;
                    }
                }
                if (down >= 0)
                {
                    int[] n = network[down];
                    int dist = g - n[1];
                    if (dist >= bestDist)
                    {
                        down = -1;
                    }
                    else
                    {
                        dist = Math.Abs(dist) + Math.Abs(n[0] - r) + Math.Abs(n[2] - b);
                        if (dist < bestDist)
                        {
                            bestDist = dist;
                            best = down;
                        }
                        down--;
                    }
                }
            }
            return best;
        }

        private void Learn()
        {
            if (length == 0)
            {
                return; // nothing to learn from; the grey ramp stays
            }

            // Images too small for the prime stride are read pixel by pixel.
            int step;
            if (length < MinPictureBytes)
            {
                sample = 1;
                step = 3;
            }
            else if (length % Prime1 != 0)
            {
                step = 3 * Prime1;
            }
            else if (length % Prime2 != 0)
            {
                step = 3 * Prime2;
            }
            else if (length % Prime3 != 0)
            {
                step = 3 * Prime3;
            }
            else
            {
                step = 3 * Prime4;
            }

            int alphaDec = 30 + (sample - 1) / 3;
            // Small images are revisited: a few hundred samples cannot place 255 neurons well.
            int samplePixels = Math.Max(length / (3 * sample), MinSamples);
            int delta = samplePixels / Cycles;
            int alpha = InitAlpha;
            int radius = InitRadius;
            int rad = SetRadius(radius, alpha);

            int pix = 0;
            for (int i = 1; i <= samplePixels; i++)
            {
                int r = pixels[pix] << NetBiasShift;
                int g = pixels[pix + 1] << NetBiasShift;
                int b = pixels[pix + 2] << NetBiasShift;
                int j = Contest(r, g, b);

                // The winner moves by alpha towards the sample, its neighbours by less.
                int[] n = network[j];
                n[0] -= alpha * (n[0] - r) / InitAlpha;
                n[1] -= alpha * (n[1] - g) / InitAlpha;
                n[2] -= alpha * (n[2] - b) / InitAlpha;
                if (rad != 0)
                {
                    AlterNeighbours(rad, j, r, g, b);
                }

                pix += step;
                if (pix >= length)
                {
                    pix -= length;
                }
                if (i % delta == 0)
                {
                    alpha -= alpha / alphaDec;
                    radius -= radius / RadiusDec;
                    rad = SetRadius(radius, alpha);
                }
            }
        }

        /// <summary>
        /// Finds the neuron to train: the nearest one, less a bias that favours neurons which
        /// rarely win, so that no neuron stays unused.
        /// </summary>
        private int Contest(int r, int g, int b)
        {
            int bestDist = int.MaxValue;
            int bestBiasDist = int.MaxValue;
            int best = 0;
            int bestBias = 0;
            for (int i = 0; i < PaletteSize; i++)
            {
                int[] n = network[i];
                int dist = Math.Abs(n[0] - r) + Math.Abs(n[1] - g) + Math.Abs(n[2] - b);
                if (dist < bestDist)
                {
                    bestDist = dist;
                    best = i;
                }
                int biasDist = dist - (bias[i] >> (IntBiasShift - NetBiasShift));
                if (biasDist < bestBiasDist)
                {
                    bestBiasDist = biasDist;
                    bestBias = i;
                }
                int betaFreq = freq[i] >> BetaShift;
                freq[i] -= betaFreq;
                bias[i] += betaFreq << GammaShift;
            }
            freq[best] += Beta;
            bias[best] -= BetaGamma;
            return bestBias;
        }

        private void AlterNeighbours(int rad, int j, int r, int g, int b)
        {
            int lo = Math.Max(j - rad, -1);
            int hi = Math.Min(j + rad, PaletteSize);
            int up = j + 1;
            int down = j - 1;
            int m = 1;
            while (up < hi || down > lo)
            {
                int power = radPower[m++];
                if (up < hi)
                {
                    Pull(network[up++], power, r, g, b);
                }
                if (down > lo)
                {
                    Pull(network[down--], power, r, g, b);
                }
            }
        }

        private static void Pull(int[] n, int power, int r, int g, int b)
        {
            n[0] -= power * (n[0] - r) / AlphaRadBias;
            n[1] -= power * (n[1] - g) / AlphaRadBias;
            n[2] -= power * (n[2] - b) / AlphaRadBias;
        }

        /// <summary>
        /// Returns the whole radius and fills the pull strengths, which fall off with distance
        /// from the winner; radius 1 or less means no neighbours move.
        /// </summary>
        private int SetRadius(int radius, int alpha)
        {
            int rad = radius >> RadiusBiasShift;
            if (rad <= 1)
            {
                return 0;
            }
            for (int i = 0; i < rad; i++)
            {
                radPower[i] = alpha * (((rad * rad - i * i) * RadBias) / (rad * rad));
            }
            return rad;
        }

        /// <summary>
        /// Sorts the neurons by green and records, for each green value, a neuron to start
        /// searching from.
        /// </summary>
        private void BuildIndex()
        {
            int previous = 0;
            int start = 0;
            for (int i = 0; i < PaletteSize; i++)
            {
                int smallest = i;
                for (int j = i + 1; j < PaletteSize; j++)
                {
                    if (network[j][1] < network[smallest][1])
                    {
                        smallest = j;
                    }
                }
                (network[i], network[smallest]) = (network[smallest], network[i]);

                int g = network[i][1];
                if (g != previous)
                {
                    // Start in the middle of the run of the previous green value.
                    netIndex[previous] = (start + i) >> 1;
                    for (int k = previous + 1; k < g; k++)
                    {
                        netIndex[k] = i;
                    }
                    previous = g;
                    start = i;
                }
            }
            netIndex[previous] = (start + PaletteSize - 1) >> 1;
            for (int k = previous + 1; k < 256; k++)
            {
                netIndex[k] = PaletteSize - 1;
            }
        }
    }
}
