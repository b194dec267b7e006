/*
 * Field-only attribute holding a display text that is set once through the constructor, plus a
 * freely settable ResourceKey. The parameterless constructor leaves Value null.
 */
using System;

namespace SYLELIA.NW
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DisplayStringAttribute : Attribute
    {
        #region Member

        /// <summary>
        /// Member Value
        /// </summary>
        private readonly String value;

        #endregion Member

        #region Konstruktor

        /// <summary>
        /// DisplayStringAttribute
        /// </summary>
        /// <param name="v"></param>
        public DisplayStringAttribute(String v)
        {
            this.value = v;
        }
        public DisplayStringAttribute()
        {
        }

        #endregion Konstruktor

        #region public Method
        /// <summary>
        /// Value
        /// </summary>
        public String Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// ResourceKey
        /// </summary>
        public String ResourceKey { get; set; }

        #endregion public Method
    }
}
