/*
 * A single property value kept as one untyped object and read back as bool, int or string by
 * converting it on each read.
 */
using System;
using System.Runtime.InteropServices;
using SFB.MediaManagerEx;

namespace SFBConnector
{
    class MediaPropertyExImpl : IMediaPropertyEx
    {
        /// <summary>
        /// The standard COM invalid-argument HRESULT, thrown when the stored value can't be
        /// converted to the requested type.
        /// </summary>
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        /// <summary>
        /// All five value properties read and write this one field, so setting StringValue and then
        /// reading NumericValue converts the string.
        /// </summary>
        private object value;

        public int Id { get; internal set; }
        public string Name { get; internal set; }

        public bool BoolValue
        {
            get
            {
                try
                {
                    // Follows Convert.ToBoolean: "true" or a non-zero number give true and null
                    // gives false. Text like "yes" fails and is rethrown as a COMException.
                    return Convert.ToBoolean(value);
                }
                catch (Exception)
                {
                    throw new COMException("", E_INVALIDARG);
                }
            }
            set { this.value = value; }
        }

        public int NumericValue
        {
            get
            {
                try
                {
                    // For example, "42" gives 42 and null gives 0. Text such as "abc", or a number
                    // outside the int range, fails with E_INVALIDARG.
                    return Convert.ToInt32(value);
                }
                catch (Exception)
                {
                    throw new COMException("", E_INVALIDARG);
                }
            }
            set { this.value = value; }
        }

        public object ObjectValue
        {
            get { return value; }
            set { this.value = value; }
        }

        public string StringValue
        {
            get
            {
                try
                {
                    return Convert.ToString(value);
                }
                catch (Exception)
                {
                    throw new COMException("", E_INVALIDARG);
                }
            }
            set { this.value = value; }
        }

        public object Value
        {
            // Value and ObjectValue are two names for the same stored object.
            get { return this.value; }
            set { this.value = value; }
        }

        public MediaPropertyExImpl()
        {
        }
    }
}
