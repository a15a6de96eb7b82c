/*
 * An ordered array node of the old JSON tree, backed by a list. Keys passed to it are ignored, and
 * reads outside the list return a lazy placeholder that appends to the list when written. It
 * serializes either to a single line or to newline-separated items indented by three spaces per
 * level.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ElvoRio
{
    public class BFJsonNodeArrayOLD : BFJsonNodeOLD, IEnumerable
    {
        private readonly List<BFJsonNodeOLD> m_List = new List<BFJsonNodeOLD>();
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
        public override BFJsonNodeOLD this[int aIndex]
        {
            get
            {
                // A negative or too-large index returns a keyless placeholder, so assigning
                // through it later appends to this array.
                if (aIndex < 0 || aIndex >= m_List.Count)
                {
                    return new BFJsonLazyCreatorOLD(this);
                }

                return m_List[aIndex];
            }
            set
            {
                // Writing at an index past the end appends rather than padding. For example,
                // setting index 5 on a two-item array puts the value at index 2.
                if (aIndex < 0 || aIndex >= m_List.Count)
                {
                    m_List.Add(value);
                }
                else
                {
                    m_List[aIndex] = value;
                }
            }
        }

        public override BFJsonNodeOLD this[string aKey]
        {
            get { return new BFJsonLazyCreatorOLD(this); }
            set { m_List.Add(value); }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, BFJsonNodeOLD aItem)
        {
            m_List.Add(aItem);
        }

        public override void Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
            {
                return;
            }
            m_List.RemoveAt(aIndex);
        }

        public override void Remove(BFJsonNodeOLD aNode)
        {
            m_List.Remove(aNode);
        }

        public override IEnumerable<BFJsonNodeOLD> Children
        {
            get { return m_List; }
        }

        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }

        /// <summary>
        /// The single-line form gives [ a, b ]. The length test on the buffer decides when a comma
        /// is needed after the opening "[ ".
        /// </summary>
        public override string ToString()
        {
            string tmp = "[ ";
            foreach (BFJsonNodeOLD n in m_List)
            {
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += n.ToString();
            }
            tmp += " ]";
            return tmp;
        }
        public override string ToString(
                     string aPrefix)
        {
            // The indented form puts each item on its own line at aPrefix plus three spaces and
            // closes with ] at aPrefix, passing the deeper prefix down to nested nodes.
            string tmp = "[ ";
            foreach (BFJsonNodeOLD n in m_List)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += n.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "]";
            return tmp;
        }
    }
}
