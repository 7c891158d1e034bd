/*
 * Converts between a pattern index and a set of element widths with a fixed module total; the
 * layout classes use it to turn character values into bar and space widths. getRSSwidths walks the
 * elements left to right. For each candidate width it counts, with Combins, how many valid
 * patterns begin that way and subtracts that count from the index until the index would go
 * negative. GetRssValue repeats the same counting from a given set of widths, adding the counts
 * for each smaller width.
 */
namespace ElementLayout
{
    internal class RssWidthCalculator
    {
        /// <summary>
        /// Returns widths for the given number of elements that sum to n, none wider than maxWidth;
        /// when noNarrow is false, every pattern must contain a width-1 element. Example: val 0, n
        /// 8, elements 6, maxWidth 3, noNarrow true. Every pass keeps width 1 at once, which gives
        /// [1, 1, 1, 1, 1, 3].
        /// </summary>
        public static int[] getRSSwidths(int val, int n, int elements, int maxWidth, bool noNarrow)
        {
            int[] widths = new int[elements];
            int narrowMask = 0;
            int bar;
            for (bar = 0; bar < elements - 1; bar++)
            {
                int elmWidth, subVal;
                int lessVal;
                int mxwElement;
                // narrowMask holds this element's bit only while its width is 1, so a zero mask
                // means no element so far has width 1.
                for (elmWidth = 1, narrowMask |= (1 << bar); ; elmWidth++, narrowMask &= ~(1 << bar))
                {

                    /* get all combinations */
                    subVal = Combins(n - elmWidth - 1, elements - bar - 2);
                    /* less combinations with no single narrow */
                    if (!noNarrow && (narrowMask == 0) &&
                            (n - elmWidth - (elements - bar - 1) >= elements - bar - 1))
                    {
                        // Removes patterns whose remaining elements are all at least 2 wide,
                        // because they would contain no width-1 element.
                        subVal -= Combins(n - elmWidth - (elements - bar), elements - bar - 2);
                    }
                    /* less combinations with elements > maxWidth */
                    if (elements - bar - 1 > 1)
                    {
                        lessVal = 0;
                        // Removes patterns in which a remaining element would be wider than
                        // maxWidth.
                        for (mxwElement = n - elmWidth - (elements - bar - 2); mxwElement > maxWidth; mxwElement--)
                        {
                            lessVal += Combins(n - elmWidth - mxwElement - 1, elements - bar - 3);
                        }
                        subVal -= lessVal * (elements - 1 - bar);
                    }
                    else if (n - elmWidth > maxWidth)
                    {
                        // For the second-to-last element, the last element is fixed at n -
                        // elmWidth, so the single remaining pattern is dropped if that width is
                        // too wide.
                        subVal -= 1;
                    }
                    val -= subVal;
                    if (val < 0)
                    {
                        break;
                    }
                }
                // The last subtraction overshot, so it is added back and the current width is
                // kept.
                val += subVal;
                n -= elmWidth;
                widths[bar] = elmWidth;
            }
            // The last element takes whatever modules remain.
            widths[bar] = n;
            return widths;
        }
        /// <summary>
        /// Mirrors getRSSwidths: for each element it adds the number of patterns that begin with
        /// every smaller width at that position.
        /// </summary>
        private static int GetRssValue(int[] widths, int elements, int maxWidth, bool noNarrow)
        {
            int val = 0, narrowMask = 0;
            int bar, elmWidth, mxwElement;
            int lessVal, subVal, elmsWidth;
            for (elmWidth = 0, bar = 0; bar < elements; bar++)
            {
                elmWidth += widths[bar];
            }
            for (bar = 0; bar < elements - 1; bar++)
            {
                for (elmsWidth = 1, narrowMask |= (1 << bar); elmsWidth < widths[bar]; elmsWidth++, narrowMask &= ~(1 << bar))
                {
                    /* get all combinations */
                    subVal = Combins(elmWidth - elmsWidth - 1, elements - bar - 2);
                    /* less combinations with no single narrow */
                    if (!noNarrow && (narrowMask == 0) && (elmWidth - elmsWidth - (elements - bar - 1) >= elements - bar - 1))
                    {
                        subVal -= Combins(elmWidth - elmsWidth - (elements - bar), elements - bar - 2);
                    }
                    /* less combinations with elements > maxWidth */
                    if (elements - bar - 1 > 1)
                    {
                        lessVal = 0;
                        for (mxwElement = elmWidth - elmsWidth - (elements - bar - 2); mxwElement > maxWidth; mxwElement--)
                        {
                            lessVal += Combins(elmWidth - elmsWidth - mxwElement - 1, elements - bar - 3);
                        }
                        subVal -= lessVal * (elements - 1 - bar);
                    }
                    else if (elmWidth - elmsWidth > maxWidth)
                    {
                        subVal--;
                    }
                    val += subVal;
                }
                elmWidth -= elmsWidth;
            }
            return val;
        }
        /// <summary>
        /// Binomial coefficient N choose K. Multiplies from N downward to the larger of K and N -
        /// K, dividing by 1, 2, ... along the way to keep values small, then finishes any divisions
        /// left over. Example C(5, 2): 5 / 1 = 5, then 5 * 4 / 2 = 10.
        /// </summary>
        private static int Combins(int N, int K)
        {
            int val, idx;
            int maxDenom, minDenom, num;
            if ((N - K) > K)
            {
                minDenom = K;
                maxDenom = N - K;
            }
            else
            {
                minDenom = N - K;
                maxDenom = K;
            }
            val = 1;
            num = 1;
            for (idx = N; idx > maxDenom; idx--)
            {
                val *= idx;
                if (num <= minDenom)
                {
                    val /= num;
                    num++;
                }
            }
            while (num <= minDenom)
            {
                val /= num;
                num++;
            }
            return val;
        }
        public RssWidthCalculator() { }
    }
}
