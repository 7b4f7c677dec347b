/*
 * Reads property values from any object through reflection. It either asks GetProperty for the
 * name or scans the public instance properties for an exact, case-sensitive name. The
 * GetProperty-based methods throw when the property is missing, and the string variants also throw
 * when the value is null. The Find methods return null when no public instance property matches.
 */
using System;
using System.Reflection;

namespace quateNix
{
    [Serializable()]
    class Reflector
    {
        public Reflector() { }

        /// <summary>
        /// GetProperty returns null for an unknown name, so the GetValue call then throws
        /// NullReferenceException.
        /// </summary>
        internal static object GetPropertyValue(object target, string propertyName)
        {
            PropertyInfo propertyInfo = target.GetType().GetProperty(propertyName); 
            return propertyInfo.GetValue(target, null);
        }

        internal static string GetPropertyValueAsString(object target, string propertyName)
        {
            PropertyInfo propertyInfo = target.GetType().GetProperty(propertyName); 
            object propertyValue = propertyInfo.GetValue(target, null);
            return propertyValue.ToString();
        }

        /// <summary>
        /// Same behavior as GetPropertyValueAsString with the name fixed to Path.
        /// </summary>
        internal static string GetPathValue(object target)
        {
            PropertyInfo propertyInfo = target.GetType().GetProperty("Path");
            object propertyValue = propertyInfo.GetValue(target, null);
            return propertyValue.ToString();
        }

        internal static object FindPublicPropertyValue(object target, string propertyName)
        {
            object result = null;
            PropertyInfo[] properties = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo property in properties)
            {
                if ((property != null))
                {
                    // string.Compare without options is culture-sensitive and case-sensitive. For
                    // example, path does not match a property named Path.
                    if (string.Compare(property.Name, propertyName) == 0)
                    {
                        return property.GetValue(target, null);
                    }
                }
            }

            return result;
        }

        internal static string FindPublicPropertyValueAsString(object target, string propertyName)
        {
            string result = null;
            PropertyInfo[] properties = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo property in properties)
            {
                if ((property != null))
                {
                    if (string.Compare(property.Name, propertyName) == 0)
                    {
                        object propertyValue = property.GetValue(target, null);
                        // A matching property whose value is null makes ToString throw here.
                        result = propertyValue.ToString();
                        return result;
                    }
                }
            }

            return result;
        }
    }
}
