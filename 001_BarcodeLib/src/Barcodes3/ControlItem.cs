/*
 * Holds one control entry as three integers: a type code, a value and a position. Each has its own
 * get and set pair, and both constructors and all setters store values as given. ControlItemList
 * creates these entries and finds them by type code and, for ECI entries, by position.
 */
namespace Barcodes3
{
    class ControlItem
    {
        private const int MinValue = 0;
        private const int MaxValue = 999999;

        private int itemType;
        private int itemValue;
        private int itemPos;

        public ControlItem()
        {
            itemType = 0;
            itemValue = 0;
            itemPos = 0;
        }

        public ControlItem(int type, int value, int pos)
        {
            itemType = type;
            itemValue = value;
            itemPos = pos;
        }

        public int getType()
        {
            return itemType;
        }

        public void setType(int type)
        {
            itemType = type;
        }

        public int getValue()
        {
            return itemValue;
        }

        public void setValue(int value)
        {
            itemValue = value;
        }

        public int getPos()
        {
            return itemPos;
        }

        public void setPos(int pos)
        {
            itemPos = pos;
        }
    }
}
