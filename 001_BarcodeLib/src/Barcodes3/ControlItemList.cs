/*
 * Keeps an ordered collection of ControlItem entries and answers lookups over it. addCtrlItem
 * appends entries in call order and keeps duplicates. Entries are never removed one at a time,
 * only all at once through reset. Every lookup scans linearly from the oldest entry, so each
 * single-result getter returns the earliest match or null, and getCtrlItems returns every match in
 * insertion order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Barcodes3
{
    class ControlItemList
    {
        /// <summary>
        /// Type codes that the dedicated getters below compare against ControlItem.getType;
        /// getFNC1CtrlItem treats the three FNC1 codes as one group.
        /// </summary>
        private const int EciType    = 2753024;
        private const int Fnc1TypeA  = 2753536;
        private const int Fnc1TypeB  = 2753537;
        private const int Fnc1TypeC  = 2753538;
        private const int MacroType  = 2756608;
        private const int FileIdType = 2756609;

        /// <summary>
        /// Untyped list whose elements are all ControlItem instances added by addCtrlItem, which
        /// the casts in the getters rely on.
        /// </summary>
        ArrayList ctrlItems;

        public ControlItemList()
        {
            ctrlItems = new ArrayList();
        }

        public void reset()
        {
            ctrlItems.Clear();
        }

        public void addCtrlItem(int type, int value, int pos)
        {
            ControlItem item = new ControlItem(type, value, pos);

            ctrlItems.Add(item);
        }

        public ControlItem getCtrlItem(int codeVal)
        {
            for (int i = 0; i < ctrlItems.Count; i++)
            {
                ControlItem item = (ControlItem)ctrlItems[i];

                if (item.getType() == codeVal)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a new list that is empty rather than null when nothing matches, so callers can
        /// iterate it directly.
        /// </summary>
        public List<ControlItem> getCtrlItems(int codeVal)
        {
            List<ControlItem> items = new List<ControlItem>();

            for (int i = 0; i < ctrlItems.Count; i++)
            {
                ControlItem item = (ControlItem)ctrlItems[i];

                if (item.getType() == codeVal)
                {
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// Matches on both type and position, so several ECI entries at different positions can
        /// coexist and each is found separately.
        /// </summary>
        public ControlItem getECICtrlItem(int pos)
        {
            for (int i = 0; i < ctrlItems.Count; i++)
            {
                ControlItem item = (ControlItem)ctrlItems[i];

                if (item.getType() == EciType && item.getPos() == pos)
                {
                    return item;
                }
            }

            return null;
        }

        public ControlItem getFNC1CtrlItem()
        {
            for (int i = 0; i < ctrlItems.Count; i++)
            {
                ControlItem item = (ControlItem)ctrlItems[i];

                if (item.getType() == Fnc1TypeC || item.getType() == Fnc1TypeB || item.getType() == Fnc1TypeA)
                {
                    return item;
                }
            }

            return null;
        }

        public ControlItem getMacroCtrlItem()
        {
            for (int i = 0; i < ctrlItems.Count; i++)
            {
                ControlItem item = (ControlItem)ctrlItems[i];

                if (item.getType() == MacroType)
                {
                    return item;
                }
            }

            return null;
        }

        public ControlItem getFileIdCtrlItem()
        {
            for (int i = 0; i < ctrlItems.Count; i++)
            {
                ControlItem item = (ControlItem)ctrlItems[i];

                if (item.getType() == FileIdType)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
