/*
 * Holds decode options: a tilde flag, two FNC1 position flags and a supplementary length. They
 * start false or zero and change only through the setters.
 */
namespace Barcodes3
{
    class DecodeFlags
    {
        bool tildeEnabled;
        bool fnc1FirstPos;
        bool fnc1SecondPos;
        int  supplementaryLength;

        public DecodeFlags()
        {
            tildeEnabled = false;
            fnc1FirstPos = false;
            fnc1SecondPos = false;
            supplementaryLength = 0;
        }

        public bool IsTilde()
        {
            return tildeEnabled;
        }

        public void setTilde(bool tilde)
        {
            tildeEnabled = tilde;
        }

        public bool isFNC1In1stPos()
        {
            return fnc1FirstPos;
        }

        public void setFNC1In1stPos(bool fnc1In1stPos)
        {
            fnc1FirstPos = fnc1In1stPos;
        }

        public bool isFNC1In2ndPos()
        {
            return fnc1SecondPos;
        }

        public void setFNC1In2ndPos(bool fnc1In2ndPos)
        {
            fnc1SecondPos = fnc1In2ndPos;
        }

        /// <summary>
        /// Derived from the length rather than stored, so setting the length to zero or to a
        /// negative number turns the supplementary state off.
        /// </summary>
        public bool isSupplementary()
        {
            return supplementaryLength > 0;
        }

        public int getSupplementaryLen()
        {
            return supplementaryLength;
        }

        public void setSupplementaryLen(int supplementaryLen)
        {
            supplementaryLength = supplementaryLen;
        }
    }
}
