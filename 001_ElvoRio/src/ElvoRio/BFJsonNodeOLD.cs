/*
 * The abstract base of the old JSON tree. Concrete class, array and data nodes override the
 * indexers, Add, Remove and serialization. The base supplies no-op or throwing defaults,
 * conversions between nodes and strings, reference equality, and path readers that walk the tree
 * by '/'-separated segments and convert the leaf text to typed values. ReadValueString catches
 * failures and returns an empty string, which the typed readers map to their valueIfNotExists
 * default.
 */
using System;
using System.Collections.Generic;

namespace ElvoRio
{
    public abstract class BFJsonNodeOLD
    {
        public abstract string SerializeJSON(
            BFPublicEnums.BFJSONWriterFormattingEnum format);

        // Begin Methods

        public virtual void Add(string aKey, BFJsonNodeOLD aItem) { }

        // By aIndex
        public virtual BFJsonNodeOLD this[int aIndex]
        {
            // The indexers throw here, so a path step through a data node fails and is caught by
            // GetChildNodeNullable or ReadValueString.
            get { throw new Exception("Can't call get on base aIndex abstract BFJSONNode class."); }
            set { throw new Exception("Can't call set on base aIndex abstract BFJSONNode class."); }
        }

        // By Key
        public virtual BFJsonNodeOLD this[string aKey]
        {
            get { throw new Exception("Can't call get on base aKey abstract BFJSONNode class."); }
            set { throw new Exception("Can't call set on base aKey abstract BFJSONNode class."); }
        }
        public virtual string Value
        {
            // Containers do not override Value, so reading a class or array node as text gives ""
            // and assigning to it does nothing.
            get { return ""; }
            set { }
        }

        // Returns count of Children
        public virtual int Count
        {
            get { return 0; }
        }

        // Adds  AddItem to the end
        public virtual void Add(BFJsonNodeOLD aItem)
        {
            // An empty key means no key: class nodes store the item under a generated GUID, and
            // array nodes append it.
            Add("", aItem);
        }

        // Remove Element by String Key
        public virtual void Remove(string aKey) { }

        // Remove Element by aIndex
        public virtual void Remove(int aIndex) { }

        // Remove Element by Node/AddItem
        public virtual void Remove(BFJsonNodeOLD aNode) { }

        public virtual IEnumerable<KeyValuePair<string, BFJsonNodeOLD>> Values
        {
            // Leaf defaults are fresh empty lists. Class nodes override both Values and Children,
            // and array nodes override Children.
            get { return new List<KeyValuePair<string, BFJsonNodeOLD>>(); }
        }

        public virtual IEnumerable<BFJsonNodeOLD> Children
        {
            get{ return new List<BFJsonNodeOLD>(); }
        }

        public virtual bool HasChildNode(string name)
        {
            return false;
        }

        public override string ToString()
        {
            return "BFJSONNode";
        }
        public virtual string ToString(string aPrefix)
        {
            return "BFJSONNode";
        }
        /// <summary>
        /// Walks a '/'-separated path. Leading and trailing slashes are dropped, an empty segment
        /// steps into index 0, and any other segment is a trimmed key, so "data//id" reads data,
        /// then its first element, then id. A missing key on a class node yields a lazy placeholder
        /// rather than null. Stepping through a data node throws, which is logged and returns null.
        /// </summary>
        public BFJsonNodeOLD GetChildNodeNullable(string path)
        {
            try
            {
                path = path.Trim().Trim(new char[] { '/' }).Trim();
                string[] parts = path.Split('/');
                if(parts.Length == 0)
                {
                    throw new Exception("Parts is NULL.");
                }

                BFJsonNodeOLD node = this;
                foreach (string p in parts)
                {
                    if (p.Trim().Length == 0)
                    {
                        node = node[0];
                    }
                    else
                    {
                        node = node[p.Trim()];
                    }

                    if (node is null)
                    {
                        return null;
                    }
                }

                return node;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFJSONNode", "GetChildNode", "Path: '" + path + "'", ex);
                return null;
            }
        }

        // End Methods

        // Begin Properties

        public virtual int ValueInt
        {
            // The typed accessors parse or format the string Value. Setters write
            // invariant-culture text, so a value set as 1.5 is stored as "1.5" whatever the
            // current culture.
            get { return BFConvert.ToInt(Value); }
            set { Value = value.ToStringInvariant(); }
        }
        public virtual decimal ValueDecimal
        {
            get { return BFConvert.ToDecimal(Value); }
            set { Value = value.ToStringInvariant(); }
        }
        public virtual bool ValueBool
        {
            get { return BFConvert.ToBool(Value); }
            set { Value = (value ? "true" : "false"); }
        }
        public virtual Guid ValueAsGuid
        {
            get { return BFConvert.ToGuid(Value); }
        }
        public virtual BFJsonNodeArrayOLD ValueArray
        {
            // A non-array node yields a new detached array, so items added to it are not stored
            // anywhere. BFJsonLazyCreatorOLD overrides this to attach the array.
            get { return this as BFJsonNodeArrayOLD ?? new BFJsonNodeArrayOLD(); }
        }

        // End Properties

        public static implicit operator BFJsonNodeOLD(string s)
        {
            // Lets plain strings be assigned as nodes; null becomes an empty data node.
            return new BFJsonNodeDataOLD(s ?? "");
        }

        public static implicit operator string(BFJsonNodeOLD d)
        {
            // A null node converts to "", so lookups can be used as text without null checks.
            return (d is null) ? "" : d.Value;
        }
                
        /// <summary>
        /// Nodes compare by reference, and two nulls are equal. GetHashCode keeps the object hash
        /// to match.
        /// </summary>
        public static bool operator ==(BFJsonNodeOLD a, object b)
        {
            if (a is null && b is null)
            {
                return true;
            }

            if ((a is null && !(b is null)) || (!(a is null) && b is null))
            {
                return false;
            }

            return ReferenceEquals(a, b);
        }

        public static bool operator !=(BFJsonNodeOLD a, object b)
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
        /// Unlike GetChildNodeNullable, only a segment equal to "0" is taken as an index. Any other
        /// segment, including "1", is used as a key, which on an array gives a placeholder and so
        /// "". For example, "data/0/id" reads the id of the first element. The result is trimmed,
        /// and any exception, such as stepping into a data node, is logged and gives "".
        /// </summary>
        public string ReadValueString(string path)
        {
            try
            {
                BFJsonNodeOLD node = this;
                string[] parts = path.SplitOrdinalIgnoreCase("/", true, false);
                foreach (string p in parts)
                {
                    if (p.Trim().EqualsOrdinalIgnoreCase("0"))
                    {
                        node = node[0];
                    }
                    else
                    {
                        node = node[p.Trim()];
                    }

                    if (node is null)
                    {
                        return "";
                    }
                }

                return node.Value.ToStringTrim();
            }
            catch (Exception ex)
            {
                BFLog.Write("BFJSONNode", "ReadValueString", ex);
                return "";
            }
        }
        public string ReadValueStringBase64(string path)
        {
            return ReadValueString(path).ConvertFromBase64String();
        }
        public string ReadValueStringBase64UTF8(string path)
        {
            return ReadValueString(path).ConvertFromBase64StringUTF8();
        }
        public string ReadValueStringRemoveHTML(string path)
        {
            return ReadValueString(path).RemoveHTML(true, false, false);
        }
        /// <summary>
        /// Empty text returns valueIfNotExists. "true" and "false" are matched ignoring case before
        /// falling back to ToBool for other forms.
        /// </summary>
        public bool ReadValueBool(string path, bool valueIfNotExists = false)
        {
            string temp = ReadValueString(path);
            if (temp.Length == 0)
            {
                return valueIfNotExists;
            }
            if (temp.EqualsOrdinalIgnoreCase("true"))
            {
                return true;
            }
            if (temp.EqualsOrdinalIgnoreCase("false"))
            {
                return false;
            }
            return temp.ToBool();
        }
        public byte ReadValueByte(string path, byte valueIfNotExists = 0)
        {
            string temp = ReadValueString(path);
            if (temp.Length == 0)
            {
                return valueIfNotExists;
            }
            else
            {
                return temp.ToByte();
            }
        }
        /// <summary>
        /// Empty text, which is also what a missing path gives, returns valueIfNotExists; otherwise
        /// the text is converted with ToInt. The other numeric readers follow the same rule.
        /// </summary>
        public int ReadValueInt(string path, int valueIfNotExists = 0)
        {
            string temp = ReadValueString(path);
            if (temp.Length == 0)
            {
                return valueIfNotExists;
            }
            else
            {
                return temp.ToInt();
            }
        }
        public uint ReadValueUInt(string path, uint valueIfNotExists = 0)
        {
            string temp = ReadValueString(path);
            if (temp.Length == 0)
            {
                return valueIfNotExists;
            }
            else
            {
                return temp.ToUInt();
            }
        }
        public long ReadValueLong(string path, long valueIfNotExists = 0)
        {
            string temp = ReadValueString(path);
            if (temp.Length == 0)
            {
                return valueIfNotExists;
            }
            else
            {
                return temp.ToLong();
            }
        }
        public ulong ReadValueULong(string path, ulong valueIfNotExists = 0)
        {
            string temp = ReadValueString(path);
            if (temp.Length == 0)
            {
                return valueIfNotExists;
            }
            else
            {
                return temp.ToULong();
            }
        }
        public decimal ReadValueDecimal(string path, decimal valueIfNotExists = 0)
        {
            string temp = ReadValueString(path);
            if (temp.Length == 0)
            {
                return valueIfNotExists;
            }
            else
            {
                return temp.ToDecimal();
            }
        }
        public Guid ReadValueGuid(string path)
        {
            return ReadValueString(path).ToGuid();
        }
        /// <summary>
        /// Empty text decodes to an empty array, while text that is not valid base64 is logged and
        /// gives null, so callers must handle both.
        /// </summary>
        public byte[] ReadValueByteArray(string path)
        {
            try
            {
                return Convert.FromBase64String(ReadValueString(path));
            }
            catch(Exception ex)
            {
                BFLog.Write("BFJSONNode", "ReadValueByteArray", ex);
                return null;
            }
        }
        public DateTime ReadValueDateTimeFromLong(string path)
        {
            return ReadValueLong(path).ToDateTimeFromLong();
        }
        /// <summary>
        /// A missing value reads as 0 and is then mapped through BFEnums&lt;T&gt;, with
        /// valueIfNotExists passed along for that lookup.
        /// </summary>
        public T ReadValueEnum<T>(string path, T valueIfNotExists)
            where T : Enum
        {
            int i = ReadValueInt(path);
            
            object t2 = BFEnums<T>.GetValueByValueINT(i, valueIfNotExists);
            return (T)t2;
        }
    }
}
