/*
 * An object node of the old JSON tree, backed by a dictionary from key to child node. Missing keys
 * read as lazy placeholders, and writes by indexer or by Add either insert or replace.
 * Serialization escapes keys with BFJsonOLD.Escape and emits pairs in dictionary enumeration
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ElvoRio
{
    internal class BFJsonNodeClassOLD : BFJsonNodeOLD, IEnumerable
    {
        private readonly Dictionary<string, BFJsonNodeOLD> m_Dict = new Dictionary<string, BFJsonNodeOLD>();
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
        public override BFJsonNodeOLD this[string aKey]
        {
            get
            {
                // A missing key returns a placeholder bound to this node and key, so a write
                // through it creates the entry.
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new BFJsonLazyCreatorOLD(this, aKey);
            }
            set
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey, value);
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public override void Add(string aKey, BFJsonNodeOLD aItem)
        {
            // Null or empty keys are stored under a fresh GUID key, so unnamed items, such as
            // those from the base Add(item), are kept rather than colliding. A duplicate named key
            // replaces the old value.
            if (!string.IsNullOrEmpty(aKey))
            {
                if (m_Dict.ContainsKey(aKey))
                {
                    m_Dict[aKey] = aItem;
                }
                else
                {
                    m_Dict.Add(aKey, aItem);
                }
            }
            else
            {
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
            }
        }

        public override void Remove(string aKey)
        {
            if (!m_Dict.ContainsKey(aKey))
            {
                return;
            }
            m_Dict.Remove(aKey);
        }

        public override void Remove(BFJsonNodeOLD aNode)
        {
            try
            {
                // Matching uses the reference equality of ==, so only that exact node instance is
                // removed, and only its first occurrence. The break must follow the removal
                // because continuing to enumerate a modified dictionary throws.
                foreach (var k in m_Dict)
                {
                    if (k.Value == aNode)
                    {
                        m_Dict.Remove(k.Key);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                BFLog.Write("BFJSONClass", "Remove", ex);                
            }            
        }

        public override IEnumerable<KeyValuePair<string, BFJsonNodeOLD>> Values
        {
            get
            {
                return m_Dict;
            }
        }

        public override IEnumerable<BFJsonNodeOLD> Children
        {
            get
            {
                return m_Dict.Values;
            }
        }

        public override bool HasChildNode(string name)
        {
            return m_Dict.ContainsKey(name);
        }

        public IEnumerator GetEnumerator() { return m_Dict.GetEnumerator(); }

        public override string ToString()
        {
            // The single-line form yields {"k":v, ...}. Starting from "{", the length test adds a
            // comma before every pair after the first.
            string tmp = "{";
            foreach (KeyValuePair<string, BFJsonNodeOLD> k in m_Dict)
            {
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += "\"" + BFJsonOLD.Escape(k.Key) + "\":" + k.Value.ToString();
            }
            tmp += "}";
            return tmp;
        }
        public override string ToString(string aPrefix)
        {
            // The indented form writes each pair as "key" : value on its own line at aPrefix plus
            // three spaces.
            string tmp = "{ ";
            foreach (KeyValuePair<string, BFJsonNodeOLD> k in m_Dict)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += "\"" + BFJsonOLD.Escape(k.Key) + "\" : " + k.Value.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "}";
            return tmp;
        }
    }
}
