using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace SYLELIA.NW
{
    /// <summary>
    /// Display texts of an enum's members: the DisplayString text, or the member name where a
    /// member has none. Keys are the enum values, so a key's ToString() gives the member name.
    /// Enumerating the displayer yields the entries as DictionaryEntry, in declaration order.
    /// </summary>
    public class EnumDisplayer : IEnumerable
    {
        private readonly Type type;

        private IDictionary _displayValues;

        /// <summary>
        /// Without a type the table stays empty.
        /// </summary>
        public EnumDisplayer()
        {
        }

        public EnumDisplayer(Type type)
        {
            this.type = type;
        }

        /// <summary>
        /// Built on first access. A member that repeats an earlier member's value keeps the
        /// earlier member's entry.
        /// </summary>
        public IDictionary displayValues
        {
            get
            {
                if (_displayValues == null)
                {
                    _displayValues = new OrderedDictionary();
                    if (type != null)
                    {
                        foreach (FieldInfo member in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                        {
                            object value = member.GetValue(null);
                            if (_displayValues.Contains(value))
                                continue;
                            DisplayStringAttribute attribute = (DisplayStringAttribute)Attribute.GetCustomAttribute(member, typeof(DisplayStringAttribute));
                            _displayValues.Add(value, attribute != null ? attribute.Value : member.Name);
                        }
                    }
                }
                return _displayValues;
            }
        }

        public ICollection Values
        {
            get { return displayValues.Values; }
        }

        /// <summary>
        /// The display texts as a List&lt;string&gt;.
        /// </summary>
        public IList DisplayNames
        {
            get { return displayValues.Values.Cast<string>().ToList(); }
        }

        public IEnumerator GetEnumerator()
        {
            return displayValues.GetEnumerator();
        }
    }
}
