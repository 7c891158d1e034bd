using System;
using System.Collections;

namespace Gs1Messages
{
    /// <summary>
    /// One GS1 element string: an Application Identifier and its data content
    /// </summary>
    class Gs1Element
    {
        string aiStr;
        string dataContent;

        public Gs1Element(string aiStr, string dataContent)
        {
            this.aiStr = aiStr;
            this.dataContent = dataContent;
        }

        public string getAIStr()
        {
            return this.aiStr;
        }

        public int getAIValue()
        {
            // Throws FormatException for an AI that is not all digits. Leading zeros are lost, so
            // "01" and "1" both give 1.
            return Convert.ToInt32(this.aiStr);
        }

        public string getDataContent()
        {
            return this.dataContent;
        }

        public ArrayList getDataContentArray()
        {
            ArrayList values = new ArrayList();
            for (int i = 0; i < this.dataContent.Length; i++)
            {
                // Each entry is the boxed UTF-16 code unit of one character.
                values.Add((int)this.dataContent[i]);
            }
            return values;
        }
    }
}
