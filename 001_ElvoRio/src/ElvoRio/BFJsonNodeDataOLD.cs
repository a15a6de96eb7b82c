/*
 * A leaf node of the old JSON tree that holds its value as a string. The numeric and bool
 * constructors go through the base Value setters, which store invariant-culture text or
 * "true"/"false".
 */
namespace ElvoRio
{    
    public class BFJsonNodeDataOLD : BFJsonNodeOLD
    {
        private string m_Data = "";
        public BFJsonNodeDataOLD(string aData)    
        {
            m_Data = aData;
        } 
        public BFJsonNodeDataOLD(decimal aData)
        {
            ValueDecimal = aData;
        }
        public BFJsonNodeDataOLD(bool aData)
        {
            ValueBool = aData;
        }
        public BFJsonNodeDataOLD(int aData)
        {
            ValueInt = aData;
        }
        public override string Value
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            }
        }

        public override string SerializeJSON(
            BFPublicEnums.BFJSONWriterFormattingEnum format)
        {
            if (format == BFPublicEnums.BFJSONWriterFormattingEnum.PlainSingleLine)
            {
                return ToString(); ;
            }
            else
            {
                return ToString("");
            }
        }
        /// <summary>
        /// Every leaf is written as a quoted, escaped string, so 5 and true serialize as "5" and
        /// "true". The prefix overload ignores indentation.
        /// </summary>
        public override string ToString()
        {
            return "\"" + BFJsonOLD.Escape(m_Data) + "\"";
        }
        public override string ToString(string aPrefix)
        {
            return "\"" + BFJsonOLD.Escape(m_Data) + "\"";
        }
    }
}
