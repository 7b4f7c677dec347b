/*
 * Static helpers that read a named public property, or any instance field, from an object at run
 * time by reflection.
 */
using System;
using System.Reflection;

namespace telvoNia
{
    [Serializable]
    internal class Reflector
    {
        public Reflector() { }

        /// <summary>
        /// Type.GetProperty searches public properties by exact name; the value comes back boxed as
        /// Object.
        /// </summary>
        internal static Object GetPropValue(Object obj, String propName)
        {
            PropertyInfo propInfo = obj.GetType().GetProperty(propName);
            return propInfo.GetValue(obj, null);
        }

        /// <summary>
        /// Reads an instance field, public or not; null when the type has no such field.
        /// </summary>
        internal static Object GetFieldValue(Object obj, String fieldName)
        {
            FieldInfo fieldInfo = obj.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return fieldInfo == null ? null : fieldInfo.GetValue(obj);
        }

        /// <summary>
        /// Scans public instance properties and returns the value of the first whose name matches
        /// by string.Compare, a case-sensitive culture comparison; no match gives null.
        /// </summary>
        internal static Object GetProperty(Object obj, string propertyName)
        {
            Object returnValue = null;

            foreach (PropertyInfo propertyInfo in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (propertyInfo != null)
                {
                    if (string.Compare(propertyInfo.Name, propertyName) == 0)
                    {
                        return propertyInfo.GetValue(obj, null);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Same scan as GetProperty, but returns the found value's ToString text; no match gives
        /// null.
        /// </summary>
        internal static string GetPropertyString(Object obj, string propertyName)
        {
            string returnValue = null;

            foreach (PropertyInfo propertyInfo in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (propertyInfo != null)
                {
                    if (string.Compare(propertyInfo.Name, propertyName) == 0)
                    {
                        return propertyInfo.GetValue(obj, null).ToString();
                    }
                }
            }

            return returnValue;
        }
    }
}
