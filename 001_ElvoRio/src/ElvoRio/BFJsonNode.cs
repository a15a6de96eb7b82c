/*
 * Wraps a Newtonsoft JToken for reading by path. GetChildNodeNullable walks a slash-separated path
 * and returns null when any step is missing, is JSON null, or fails; GetChildNode substitutes an
 * empty object node so calls can be chained. The ReadValue methods go through ReadValueString,
 * which yields an empty string for a missing path; they return the supplied default on empty text
 * and convert anything else. Equality is by reference, and every navigating member builds a new
 * wrapper, so two wrappers of the same token compare unequal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JsonFormatting = Newtonsoft.Json.Formatting;

namespace ElvoRio
    {
    public class BFJsonNode
        {
        /// <summary>
        /// Null-tolerant factory. The constructor throws on null, so lookups that may find nothing
        /// come through here.
        /// </summary>
        internal static BFJsonNode NodeFromToken(JToken token)
            {
            if (token == null)
                return null;

            return new BFJsonNode(token);
            }


        /// <summary>
        /// Set only by the constructor, which rejects null, so it is never null.
        /// </summary>
        public JToken JTokenDONOTUSE { get; }


        /// <summary>
        /// Returns the property name as a string, use this for JObjects.
        /// </summary>
        public string Name
            {
            get
                {
                // A JProperty yields its trimmed name and a JValue an empty string. Objects and
                // arrays have no name, so they log a warning and also yield an empty string.
                var p = JTokenDONOTUSE as JProperty;
                if (p != null)
                    return p.Name.ToStringTrim();

                if (JTokenDONOTUSE is JValue)
                    return "";

                BFLog.Write("Unknown Type [Name]: '" + JTokenDONOTUSE?.GetType() + "', JSON: ''", BFPublicEnums.BFLogModeEnum.Warn, BFPublicEnums.BFLogLevelEnum.L1_Important);
                return "";
                }
            }


        public BFJsonNode ValueAsNode
            {
            get
                {
                // Only a JProperty has a separate value token; any other node logs a warning and
                // returns null.
                var p = JTokenDONOTUSE as JProperty;
                if (p != null)
                    return new BFJsonNode(p.Value);

                BFLog.Write("Unknown Type [ValueAsNode]: '" + JTokenDONOTUSE?.GetType() + "', JSON: ''", BFPublicEnums.BFLogModeEnum.Warn, BFPublicEnums.BFLogLevelEnum.L1_Important);
                return null;
                }
            }


        public string ValueAsString
            {
            get
                {
                // For a JProperty, the value token's text is used, so an object or array value
                // comes back as its JSON. A JValue gives the text of its underlying value.
                var p = JTokenDONOTUSE as JProperty;
                if (p != null)
                    return p.Value.ToStringTrim();

                var v = JTokenDONOTUSE as JValue;
                if (v != null)
                    return v.Value.ToStringTrim();

                BFLog.Write("Unknown Type [ValueAsString]: '" + JTokenDONOTUSE?.GetType() + "', JSON: ''", BFPublicEnums.BFLogModeEnum.Warn, BFPublicEnums.BFLogLevelEnum.L1_Important);
                return "";
                }
            }


        /// <summary>
        /// These conversions run on ValueAsString, so a node that is neither a property nor a value
        /// is converted from an empty string.
        /// </summary>
        public virtual int ValueAsInt => ValueAsString.ToInt();

        public virtual uint ValueAsUInt => ValueAsString.ToUInt();

        public virtual decimal ValueAsDecimal => ValueAsString.ToDecimal();

        public virtual bool ValueAsBool => ValueAsString.ToBool();

        public virtual Guid ValueAsGuid => ValueAsString.ToGuid();


        public BFJsonNode Parent
            {
            get
                {
                // A root token has no parent, so calling this on the node returned by BFJson.Parse
                // throws.
                if (JTokenDONOTUSE?.Parent == null)
                    throw new Exception("Token:Parent is NULL.");

                return new BFJsonNode(JTokenDONOTUSE?.Parent);
                }
            }


        public BFJsonNode ParentRoot
            {
            get
                {
                // On the root node this returns a new wrapper around the same token.
                if (JTokenDONOTUSE?.Root == null)
                    throw new Exception("Token:Root is NULL.");

                return new BFJsonNode(JTokenDONOTUSE?.Root);
                }
            }


        /// <summary>
        /// Counts direct child tokens: properties for an object, items for an array, none for a
        /// scalar.
        /// </summary>
        public int Count => JTokenDONOTUSE?.Count() ?? 0;


        public IEnumerable<BFJsonNode> Children
            {
            get
                {
                // The children of an object are its JProperty tokens, so Name and ValueAsString
                // apply to them.
                var children = JTokenDONOTUSE?.Children();
                if (children == null)
                    yield break;

                foreach (var p in children.Value)
                    yield return new BFJsonNode(p);
                }
            }



        internal BFJsonNode(JToken token)
            {
            JTokenDONOTUSE = token ?? throw new Exception("Token is NULL.");
            }


        /// <summary>
        /// Return JSON (entire JSON structure by default, unless alternative node selected) formatted.
        /// </summary>
        public override string ToString()
            {
            return ToString(JsonFormatting.Indented);
            }


        /// <summary>
        /// Return JSON (entire JSON structure by default, unless alternative node selected) formatted.
        /// </summary>
        public string ToString(JsonFormatting formatting)
            {
            if (JTokenDONOTUSE == null)
                throw new Exception("Token is NULL.");

            return JTokenDONOTUSE?.ToString(formatting);
            }


        /// <summary>
        /// True only if the full path resolves to a token that is not JSON null.
        /// </summary>
        public bool HasChildNode(string path)
            {
            return GetChildNodeNullable(path) != null;
            }


        /// <summary>
        /// On an array this is the first item. On an object, the numeric part reaches an indexer
        /// that accepts only names, so the result is null.
        /// </summary>
        public BFJsonNode GetChildNodeFirst()
            {
            return GetChildNodeNullable("0");
            }


        /// <summary>
        /// Will return NULL if the node doesn't exist.
        /// </summary>
        public BFJsonNode GetChildNodeNullable(string path)
            {
            try
                {
                // Outer slashes and spaces are stripped, so /mres/0/ and mres/0 are the same path.
                // An empty path becomes one empty part, which selects index 0.
                path = path.Trim().Trim('/').Trim();
                var parts = path.Split('/');

                if (parts.Length == 0)
                    throw new Exception("Parts is NULL.");

                BFJsonNode node = this;
                // For example, mres/0/uuid reads property mres, then item 0 of that array, then
                // property uuid. NumberStyles.None rejects signs, so -1 is looked up as a name.
                foreach (var part in parts)
                    {
                    // Whole numbers are read as indexes; anything else is a property name.
                    if (part.Trim().Length == 0)
                        node = node?.GetChildNodeWorkerDONOTUSE(0);
                    else if (int.TryParse(part.Trim(), System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out int index))
                        node = node?.GetChildNodeWorkerDONOTUSE(index);
                    else
                        node = node?.GetChildNodeWorkerDONOTUSE(part.Trim());

                    // Stops at the first missing step instead of continuing with a null node.
                    if (node == null)
                        return null;
                    }

                // If the last node is NOT null, return that.
                return node;
                }
            catch (Exception ex)
                {
                BFLog.Write("Path: '" + path + "'", ex);
                return null;
                }
            }


        private BFJsonNode GetChildNodeWorkerDONOTUSE(int index)
            {
            try
                {
                // Scalars and empty containers have no children and return null before indexing.
                // An out-of-range index, or an index used on an object, throws and is caught as
                // null.
                if (!(JTokenDONOTUSE?.HasValues ?? false))
                    return null;

                return GetChildNodeWorkerDONOTUSE(JTokenDONOTUSE?[index]);
                }
            catch (Exception ex)
                {
                BFLog.Write("Index: " + index.ToStringInvariant(), ex);
                return null;
                }
            }


        private BFJsonNode GetChildNodeWorkerDONOTUSE(string name)
            {
            try
                {
                // A name used on an array throws in the indexer and returns null. A missing
                // property gives a null token, which NodeFromToken turns into null.
                if (!(JTokenDONOTUSE?.HasValues ?? false))
                    return null;

                return GetChildNodeWorkerDONOTUSE(JTokenDONOTUSE?[name]);
                }
            catch (Exception ex)
                {
                BFLog.Write("Name: " + name, ex);
                return null;
                }
            }


        private BFJsonNode GetChildNodeWorkerDONOTUSE(JToken token)
            {
            try
                {
                // Catch Null Values
                if (token is JValue && token.Type == JTokenType.Null)
                    return null;

                return NodeFromToken(token);
                }
            catch (Exception ex)
                {
                BFLog.Write(ex);
                return null;
                }
            }


        /// <summary>
        /// Slashes are used to separate levels 'mres/result/uuid' or 'mres/0/uuid'
        /// </summary>
        public BFJsonNode GetChildNode(string path)
            {
            try
                {
                // The fallback is a fresh empty object, so for example
                // GetChildNode("missing").ReadValueInt("x") returns 0 instead of throwing.
                return GetChildNodeNullable(path) ?? new BFJsonNode(JToken.Parse("{}"));
                }
            catch (Exception ex)
                {
                BFLog.Write("Path: '" + path + "'", ex);
                return new BFJsonNode(null);
                }
            }


        /// <summary>
        /// Only reference identity counts: null equals null, and a wrapper equals only itself,
        /// never another wrapper around the same token.
        /// </summary>
        public static bool operator ==(BFJsonNode a, object b)
            {
            if (ReferenceEquals(a, null) && b == null)
                return true;

            if (ReferenceEquals(a, null) || b == null)
                return false;

            return ReferenceEquals(a, b);
            }


        public static bool operator !=(BFJsonNode a, object b)
            {
            return !(a == b);
            }


        public override bool Equals(object obj)
            {
            return this == obj;
            }


        public override int GetHashCode()
            {
            // The base hash is per reference, which matches the reference equality above.
            return base.GetHashCode();
            }



        #region *** Read Values ***

        /// <summary>
        /// Returns empty string (when null) if the token isn't found.
        /// </summary>
        public string ReadValueString(string path)
            {
            try
                {
                // JToken.ToString gives unquoted text for a scalar and indented JSON for an object
                // or array; a missing path or JSON null gives null here.
                return (GetChildNodeNullable(path)?.JTokenDONOTUSE?.ToString()).ToStringTrim();
                }
            catch (Exception ex)
                {
                BFLog.Write(ex);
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
            return BFHTML.RemoveHTML(ReadValueString(path), true, false, false);
            }


        /// <summary>
        /// "true" and "false" are matched here in any case. Other text goes to ToBool, and empty
        /// text returns the default.
        /// </summary>
        public bool ReadValueBool(string path, bool valueIfNotExists = false)
            {
            var v = ReadValueString(path);

            if (v.Length == 0)
                return valueIfNotExists;

            if (v.EqualsOrdinalIgnoreCase("true"))
                return true;

            if (v.EqualsOrdinalIgnoreCase("false"))
                return false;

            return v.ToBool();
            }


        /// <summary>
        /// Like every numeric reader below, empty text (from a missing path or an empty string
        /// value) returns the default, and any other text, including an object's JSON, goes to the
        /// converter.
        /// </summary>
        public byte ReadValueByte(string path, byte valueIfNotExists = 0)
            {
            var v = ReadValueString(path);

            if (v.Length == 0)
                return valueIfNotExists;

            return v.ToByte();
            }


        public int ReadValueInt(string path, int valueIfNotExists = 0)
            {
            var v = ReadValueString(path);

            if (v.Length == 0)
                return valueIfNotExists;

            return v.ToInt();
            }


        public uint ReadValueUInt(string path, uint valueIfNotExists = 0)
            {
            var v = ReadValueString(path);

            if (v.Length == 0)
                return valueIfNotExists;

            return v.ToUInt();
            }


        public long ReadValueLong(string path, long valueIfNotExists = 0)
            {
            var v = ReadValueString(path);

            if (v.Length == 0)
                return valueIfNotExists;

            return v.ToLong();
            }


        public ulong ReadValueULong(string path, ulong valueIfNotExists = 0)
            {
            var v = ReadValueString(path);

            if (v.Length == 0)
                return valueIfNotExists;

            return v.ToULong();
            }


        public decimal ReadValueDecimal(string path, decimal valueIfNotExists = 0)
            {
            var v = ReadValueString(path);

            if (v.Length == 0)
                return valueIfNotExists;

            return v.ToDecimal();
            }


        /// <summary>
        /// Unlike the other readers there is no default: a missing path passes an empty string to
        /// ToGuid.
        /// </summary>
        public Guid ReadValueGuid(string path)
            {
            return ReadValueString(path).ToGuid();
            }


        public byte[] ReadValueByteArray(string path) //source = String
            {
            try
                {
                // A missing path decodes the empty string to an empty array. Text that is not
                // valid base64 throws FormatException, which is caught here and returned as null.
                return Convert.FromBase64String(ReadValueString(path));
                }
            catch (Exception ex)
                {
                BFLog.Write(ex);
                return null;
                }
            }

        public DateTime ReadValueDateTimeFromLong(string path)
            {
            // A missing value is read as 0 before the conversion.
            return BFConvert.ToDateTimeFromLong((object)ReadValueLong(path, 0));
            }

        #endregion
        }
    }
