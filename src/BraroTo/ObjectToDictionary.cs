/*
 * Reflection helpers that convert, in both directions, between an object's public instance
 * properties and a string-keyed dictionary.
 */
namespace BraroTo
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    public static class ObjectExtensions
    {
        /// <summary>
        /// Builds a new T and copies each entry onto the public property with exactly that name.
        /// Keys with no matching property are skipped, and a value of the wrong type makes SetValue
        /// throw.
        /// </summary>
        public static T ToObject<T>(this IDictionary<string, object> source)
            where T : class, new()
        {
            var someObject = new T();
            var someObjectType = someObject.GetType();

            foreach (var item in source)
            {
                PropertyInfo property_info = someObjectType.GetProperty(item.Key);
                if (property_info != null)
                {
                    property_info.SetValue(someObject, item.Value, null);
                }
            }

            return someObject;
        }

        public static IDictionary<string, object> ToDictionary(this object source, BindingFlags bindingAttr = BindingFlags.Public
                                                                                                            | BindingFlags.Instance)
        {
            // Maps each property name to its current value; a null source throws when GetType is
            // called.
            return source.GetType().GetProperties(bindingAttr).ToDictionary
            (
                propInfo => propInfo.Name,
                propInfo => propInfo.GetValue(source, null)
            );
        }
    }
}
