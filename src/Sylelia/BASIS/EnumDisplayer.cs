namespace SYLELIA.BASIS
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Reflection;

    /// <summary>
    /// Display texts of an enum's members, in declaration order. The text is the member's
    /// DisplayString value, or the member name when it has none.
    /// </summary>
    public class EnumDisplayer
    {
        /// <summary>
        /// Display text -> enum value.
        /// </summary>
        public IDictionary Items { get; private set; }

        public IList<string> DisplayNames { get; private set; }

        public EnumDisplayer()
        {
            Items = new OrderedDictionary();
            DisplayNames = new List<string>();
        }

        public EnumDisplayer(Type type)
            : this()
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                DisplayStringAttribute attribute = (DisplayStringAttribute)Attribute.GetCustomAttribute(field, typeof(DisplayStringAttribute));
                string text = attribute != null && attribute.Value != null ? attribute.Value : field.Name;
                if (!Items.Contains(text))
                    DisplayNames.Add(text);
                Items[text] = field.GetValue(null);
            }
        }
    }
}
