/*
 * Copies public property values by name from one object onto another using reflection. A property
 * is copied only when the target has a public, writable instance property of the same name whose
 * type accepts the source value. Any mismatch silently skips that property rather than failing.
 */
using System;
using System.Linq;
using System.Reflection;
using ForexStrategyBuilder.Core.Interfaces;

namespace ForexStrategyBuilder.Core.Helpers
{
    /// <summary>
    /// Class helpers for property replication between two objects 
    /// </summary>
    public class PropertiesCopier : IPropertiesCopier
    {
        public PropertiesCopier()
        {
        }

        /// <summary>
        /// Copies properties from one object to another
        /// </summary>
        public void CopyProperties(object source, object target)
        {
            Type targetType;
            PropertyInfo[] sourceProps;
            int i;
            PropertyInfo sourceProp = null;
            PropertyInfo targetProp = null;
            MethodInfo setter = null;

            try
            {
                if (source == null) throw new ArgumentNullException("source");
                if (target == null) throw new ArgumentNullException("target");

                targetType = target.GetType();
                // DeclaredOnly limits the copy to properties declared on the source's own runtime
                // type, so properties it inherits from a base class are left out.
                sourceProps = source.GetType().GetProperties(
                    BindingFlags.DeclaredOnly |
                    BindingFlags.Instance |
                    BindingFlags.Public);

                for (i = 0; i < sourceProps.Length; i++)
                {
                    sourceProp = sourceProps[i];

                    if (!sourceProp.CanRead)
                        continue;

                    targetProp = targetType.GetProperty(sourceProp.Name);
                    if (targetProp == null)
                        continue;

                    if (!targetProp.CanWrite)
                        continue;

                    // GetSetMethod with no arguments returns only a public setter, so a property
                    // with a private or protected setter yields null and is skipped.
                    setter = targetProp.GetSetMethod();
                    if ((setter == null) || ((setter.Attributes & MethodAttributes.Static) != 0))
                        continue;

                    // Types must be assignable, not merely convertible: an int source property is
                    // not copied onto a long target property, because long is not assignable from
                    // int.
                    if (!targetProp.PropertyType.IsAssignableFrom(sourceProp.PropertyType))
                        continue;

                    targetProp.SetValue(target, sourceProp.GetValue(source, null), null);
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
