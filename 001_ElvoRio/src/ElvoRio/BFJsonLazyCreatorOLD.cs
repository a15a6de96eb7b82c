/*
 * A placeholder node returned when a missing key or index is read from the old JSON tree. It holds
 * the parent and an optional key, and attaches a real node to that parent only when something is
 * written through it or one of its value getters is read. Nested placeholders chain, so
 * obj["a"]["b"] = x on an empty class node stores {"b": x} under "a".
 */
using System;

namespace ElvoRio
{    
    internal class BFJsonLazyCreatorOLD : BFJsonNodeOLD
    {
        /// <summary>
        /// Keyless form: Set appends to the parent. An array node adds the item at the end, and a
        /// class node stores it under a generated GUID key through the base Add(item), which calls
        /// Add("", item).
        /// </summary>
        public BFJsonLazyCreatorOLD(BFJsonNodeOLD aNode)
        {
            m_Node = aNode;
            if(m_Node == null)
            {
                throw new Exception("m_Node is NULL.");
            }
            m_Key = null;
        }
        public BFJsonLazyCreatorOLD(BFJsonNodeOLD aNode, string aKey)
        {
            m_Node = aNode;
            if (m_Node == null)
            {
                throw new Exception("m_Node is NULL.");
            }
            m_Key = aKey;
        }
        private void Set(BFJsonNodeOLD aVal)
        {
            if (m_Key == null)
            {
                m_Node.Add(aVal);
            }
            else
            {
                m_Node.Add(m_Key, aVal);
            }
        }

        private readonly BFJsonNodeOLD m_Node;
        private readonly string m_Key;

        public override string SerializeJSON(
            BFPublicEnums.BFJSONWriterFormattingEnum format)
        {
            if(format == BFPublicEnums.BFJSONWriterFormattingEnum.PlainSingleLine)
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
            // Reading an index yields another placeholder chained to this one, so a later write
            // materializes an array here and then in the parent.
            get { return new BFJsonLazyCreatorOLD(this); }
            set
            {
                BFJsonNodeArrayOLD tmp = new BFJsonNodeArrayOLD();
                tmp.Add(value);
                Set(tmp);
            }
        }
        public override BFJsonNodeOLD this[string aKey]
        {
            get { return new BFJsonLazyCreatorOLD(this, aKey); }
            set
            {
                BFJsonNodeClassOLD tmp = new BFJsonNodeClassOLD();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }

        public override void Add(BFJsonNodeOLD aItem)
        {
            BFJsonNodeArrayOLD tmp = new BFJsonNodeArrayOLD();
            tmp.Add(aItem);
            Set(tmp);
        }
        public override void Add(string aKey, BFJsonNodeOLD aItem)
        {
            BFJsonNodeClassOLD tmp = new BFJsonNodeClassOLD();
            tmp.Add(aKey, aItem);
            Set(tmp);
        }
        /// <summary>
        /// Equality is by reference, and a placeholder is never equal to null, so testing a lookup
        /// result for null does not reveal a missing key.
        /// </summary>
        public static bool operator ==(BFJsonLazyCreatorOLD a, object b)
        {
            if(a is null && b is null)
            {
                return true;
            }
            if ((a is null && !(b is null)) || (!(a is null) && b is null))
            {
                return false;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(BFJsonLazyCreatorOLD a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Both ToString overloads give empty text, so SerializeJSON on a placeholder returns "".
        /// </summary>
        public override string ToString()
        {
            return "";
        }
        public override string ToString(string aPrefix)
        {
            return "";
        }
        /// <summary>
        /// Reading a value has a side effect: it attaches a default data node (0, false or an empty
        /// array) to the parent before returning that default.
        /// </summary>
        public override int ValueInt
        {
            get { Set(new BFJsonNodeDataOLD(0)); return 0; }
            set { Set(new BFJsonNodeDataOLD(value)); }
        }
        public override decimal ValueDecimal
        {
            get { Set(new BFJsonNodeDataOLD(0)); return 0; }
            set { Set(new BFJsonNodeDataOLD(value)); }
        }
        public override bool ValueBool
        {
            get { Set(new BFJsonNodeDataOLD(false)); return false; }
            set { Set(new BFJsonNodeDataOLD(value)); }
        }
        public override BFJsonNodeArrayOLD ValueArray
        {
            get { BFJsonNodeArrayOLD tmp = new BFJsonNodeArrayOLD(); Set(tmp); return tmp; }
        }
    }
}
